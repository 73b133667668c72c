// log4net reads the <log4net> section of CentralaService.exe.config when Program takes its first logger.
[assembly: log4net.Config.XmlConfigurator]
