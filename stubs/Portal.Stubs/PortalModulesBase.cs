// Stand-in for the portal's module base (not available here): only what the module calls.
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Business;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using Weikio.PluginFramework.Abstractions;

namespace GALREVAN.PortalModules.Base.Business
{
    public abstract class BaseModuleComponent : ViewComponent
    {
        private readonly TenantSettings _tenantSettings;

        protected BaseModuleComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog,
            IPortalSettingService portalSettingService, TenantSettings tenantSettings)
        {
            _tenantSettings = tenantSettings;
        }

        public abstract Task<IViewComponentResult> InvokeAsync(string moduleViewModel);

        protected Task<ModuleViewModel> Process(string moduleViewModel)
        {
            return Task.FromResult(string.IsNullOrEmpty(moduleViewModel)
                ? new ModuleViewModel()
                : JsonSerializer.Deserialize<ModuleViewModel>(moduleViewModel));
        }

        protected Guid? GetUserId()
        {
            return Guid.TryParse(UserClaimsPrincipal.FindFirstValue(ClaimTypes.NameIdentifier), out var userId) ? userId : null;
        }

        protected Guid GetApplicationId()
        {
            return _tenantSettings.ApplicationId;
        }
    }
}
