/*
 * Lists the current user's records that are stored as not favorite, reusing the base component's
 * paging, query and rendering. It supplies its own module name for the view and turns the base's
 * IsFavorite filter off.
 */
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.PortalModules.Base.Business;
using System;
using Weikio.PluginFramework.Abstractions;
using GALREVAN.PersonalizationService.Business.MyFavorite;
using GALREVAN.Identity.Business;

namespace GALREVAN.PortalModules.UserAccountInformation.Components
{
    public class NewsArticleNearestReadViewComponent : BaseNewsArticleMyFavoriteViewComponent
    {
        protected override string ModuleName
        {
            get
            {
                return "NewsArticleNearestRead";
            }
        }

        /// <summary>
        /// Returning false flips the query filter, so this list shows entries with IsFavorite false
        /// instead of favorites.
        /// </summary>
        protected override bool IsFavorite
        {
            get
            {
                return false;
            }
        }

        public NewsArticleNearestReadViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog,
            IPortalSettingService portalSettingService, TenantSettings tenantSetting,
            IMyFavoriteService myFavoriteService, IUserService userService)
        : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting, myFavoriteService, userService)
        {
        }
    }
}
