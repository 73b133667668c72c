namespace CentralaService.Companies.Contract.Enum
{
    /// <summary>
    /// Kind of company (Firma.byTypFirmy).
    /// </summary>
    public enum CompanyType
    {
        Store = 1
    }
}
