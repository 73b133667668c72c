namespace CoreService.Utils.Contract
{
    /// <summary>
    /// Error body returned by the REST services.
    /// </summary>
    public class ErrorDto
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }
}
