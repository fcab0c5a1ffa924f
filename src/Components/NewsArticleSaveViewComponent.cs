/*
 * Lists the current user's favorite records through the base component. It supplies only the
 * module name; IsFavorite keeps the base default of true, so the query asks for favorite entries.
 */
using GALREVAN.Framework.MvcModules;
using GALREVAN.PortalModules.Base.Business;
using System;
using Weikio.PluginFramework.Abstractions;
using GALREVAN.Identity.Business;
using GALREVAN.PersonalizationService.Business.MyFavorite;

namespace GALREVAN.PortalModules.UserAccountInformation.Components
{
    public class NewsArticleSaveViewComponent : BaseNewsArticleMyFavoriteViewComponent
    {
        protected override string ModuleName
        {
            get
            {
                // Passed as the view folder argument and used for the view file name
                // NewsArticleSave.cshtml.
                return "NewsArticleSave";
            }
        }

        public NewsArticleSaveViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog,
            IPortalSettingService portalSettingService, TenantSettings tenantSetting,
            IMyFavoriteService myFavoriteService, IUserService userService)
        : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting, myFavoriteService, userService)
        {
        }
    }
}
