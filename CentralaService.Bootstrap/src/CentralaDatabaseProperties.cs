/*
 * Gives this service's database settings a fixed properties file name through IDatabaseProperties.
 */
using CoreService.Database.Contract;

namespace CentralaService.Bootstrap;

public class CentralaDatabaseProperties : IDatabaseProperties
{
    public string GetDatabasePropertiesFileName()
    {
        return "CentralaService.database.properties";
    }
}
