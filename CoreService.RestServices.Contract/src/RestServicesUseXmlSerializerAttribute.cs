/*
 * Empty marker attribute that may only be applied to classes.
 */
using System;

namespace CoreService.RestServices.Contract
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RestServicesUseXmlSerializerAttribute : Attribute
    {
    }
}
