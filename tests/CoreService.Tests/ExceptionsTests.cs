/*
 * Checks that both exception types fill their message template with the arguments as string
 * formatting would, and that the error code is the type name. It also checks that
 * HttpRuntimeException without an explicit status reports 400 with the text "Bad Request", while
 * an explicit status is kept.
 */
using System.Net;
using CoreService.Utils.Contract.Exceptions;
using Xunit;

namespace CoreService.Tests
{
    public class ExceptionsTests
    {
        [Fact]
        public void Messages_are_the_template_filled_with_the_arguments()
        {
            var runtime = new RuntimeException("Product index '{0}' not found", "AB12");
            var http = new HttpRuntimeException("{0} has date {1}", "Complaint 7", "2026-01-02");
            var conflict = new HttpRuntimeException(HttpStatusCode.Conflict, "Changed");

            Assert.Equal("Product index 'AB12' not found", runtime.ErrorMessage);
            Assert.Equal("RuntimeException", runtime.ErrorCode);
            Assert.Equal("Complaint 7 has date 2026-01-02", http.ErrorMessage);
            Assert.Equal(HttpStatusCode.BadRequest, http.StatusCode);
            Assert.Equal("Bad Request", http.StatusDescription);
            Assert.Equal(HttpStatusCode.Conflict, conflict.StatusCode);
        }
    }
}
