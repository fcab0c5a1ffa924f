// Stand-in for the portal framework (not available here): only what the module calls.
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;

namespace GALREVAN.Framework.MvcModules
{
    public class ModuleViewModel
    {
        public string ErrorMessage { get; set; }
        public string ReturnUrl { get; set; }
    }

    public class TenantSettings
    {
        public Guid ApplicationId { get; set; }
    }
}

namespace GALREVAN.Framework.Business
{
    public class RequestUser
    {
        public Guid ApplicationId { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public string FullName { get; set; }
        public bool IsSuperUser { get; set; }
    }
}

namespace GALREVAN.Framework.Common
{
    public class Pagination<T>
    {
        public IEnumerable<T> Content { get; set; }
    }

    public static class ModuleExtensions
    {
        public static string GetViewPath(this ViewComponent component, object model, string moduleName, string fileName)
        {
            return $"~/Views/{moduleName}/{fileName}";
        }

        public static TDestination AutoMap<TSource, TDestination>(this TSource source, TDestination destination = null)
            where TDestination : class, new()
        {
            destination ??= new TDestination();
            foreach (var property in typeof(TSource).GetProperties())
            {
                var target = typeof(TDestination).GetProperty(property.Name);
                var value = property.GetValue(source);
                if (value != null && target != null && target.CanWrite)
                {
                    target.SetValue(destination, value);
                }
            }
            return destination;
        }
    }
}
