using System;

namespace CoreService.Utils.Contract.DateTimeTools
{
    /// <summary>
    /// The clock, replaceable in tests.
    /// </summary>
    public interface ICurrentDateTime
    {
        DateTime GetDateTime();
        DateTime GetDate();
        double GetOleDateTime();
        int GetOleDate();
    }
}
