// Stand-in for the portal's MVC base (not available here).
using GALREVAN.Framework.MvcModules;
using System;
using System.Security.Claims;

namespace GALREVAN.PortalMVC.Controller
{
    public abstract class BaseMvcController : Microsoft.AspNetCore.Mvc.Controller
    {
        private readonly TenantSettings _tenantSettings;

        protected BaseMvcController(TenantSettings tenantSettings)
        {
            _tenantSettings = tenantSettings;
        }

        protected Guid GetApplicationId()
        {
            return _tenantSettings.ApplicationId;
        }

        protected Guid GetUserId()
        {
            return Guid.TryParse(User.FindFirstValue(ClaimTypes.NameIdentifier), out var userId) ? userId : Guid.Empty;
        }
    }
}
