/*
 * Binds this service's implementations of IDatabaseProperties and IParentAppInfo in Autofac, so
 * resolving either interface yields CentralaDatabaseProperties or ParentAppInfo.
 */
using Autofac;
using CentralaService.Bootstrap.ParentApp;
using CoreService.Database.Contract;
using CoreService.Utils.Contract.ParentApp;

namespace CentralaService.Bootstrap;

public class BootstrapModule: Module
{
    protected override void Load(
        ContainerBuilder builder
    )
    {
        builder.RegisterType<CentralaDatabaseProperties>()
            .As<IDatabaseProperties>();
        builder.RegisterType<ParentAppInfo>()
            .As<IParentAppInfo>();
    }
} 
