/*
 * Shared base for view components that list the signed-in user's favorite-service records one page
 * at a time. InvokeAsync runs the inherited Process step and copies its module model onto an
 * ArticleMyFavoriteViewModel. GetViewModel then fills that model, and the view named by ModuleName
 * is rendered. GetViewModel reads paging from the query string, looks up the user, and asks the
 * favorite service for that owner's records filtered by IsFavorite. Subclasses change only
 * ModuleName and IsFavorite.
 */
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.PersonalizationService.Models.MyFavorite;
using GALREVAN.PortalModules.Base.Business;
using System;
using System.Linq;
using System.Threading.Tasks;
using Weikio.PluginFramework.Abstractions;
using GALREVAN.PersonalizationService.Business.MyFavorite;
using GALREVAN.Identity.Business;
using GALREVAN.PortalModules.UserAccountInformation.Models;
using GALREVAN.PersonalizationService.Entities;

namespace GALREVAN.PortalModules.UserAccountInformation.Components
{
    public abstract class BaseNewsArticleMyFavoriteViewComponent : BaseModuleComponent
    {
        /// <summary>
        /// Serves as both the view folder argument and the .cshtml file name; the base leaves it
        /// unset, so each subclass supplies it.
        /// </summary>
        protected virtual string ModuleName { get; }
        /// <summary>
        /// Sent as the IsFavorite filter of the query; true unless a subclass overrides it.
        /// </summary>
        protected virtual bool IsFavorite { get; } = true;

        protected IMyFavoriteService _myFavoriteService;
        protected IUserService _userService;

        public BaseNewsArticleMyFavoriteViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog,
            IPortalSettingService portalSettingService, TenantSettings tenantSetting,
            IMyFavoriteService myFavoriteService, IUserService userService)
        : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
        {
            _myFavoriteService = myFavoriteService;
            _userService = userService;
        }

        /// <summary>
        /// Returns null when no user id is available; otherwise it sets paging and list data on the
        /// model passed in and returns that same instance.
        /// </summary>
        protected virtual async Task<ArticleMyFavoriteViewModel> GetViewModel(ArticleMyFavoriteViewModel viewModel)
        {
            var currentPage = Request.Query["pageNumber"];
            var pagingSize = Request.Query["pageSize"];
            // A missing or non-numeric pageNumber falls back to 1 and pageSize to 4, so
            // ?pageNumber=abc gives page 1 with 4 items; parsed values are not range-checked, so 0
            // or negatives pass on unchanged.
            if (!int.TryParse(currentPage, out int pageNumber))
            {
                pageNumber = 1;
            }

            if (!int.TryParse(pagingSize, out int pageSize))
            {
                pageSize = 4;
            }

            var applicationId = GetApplicationId();
            var userId = GetUserId();
            if (userId == null || userId == Guid.Empty)
            {
                return null;
            }
            var user = await _userService.FindAsync(applicationId, userId.Value);

            // The owner filter is the string form of the id on the record FindAsync returned, and
            // the sort key asks for CreatedOnDate with a leading minus.
            var objPagination = await _myFavoriteService.GetAllAsync(applicationId, new MyFavoriteQueryModel()
            {
                CurrentPage = pageNumber,
                PageSize = pageSize,

                OwnerId = user.Id.ToString(),
                IsFavorite = IsFavorite,
                Sort = "-CreatedOnDate",
            });

            viewModel.PageSize = pageSize;
            viewModel.CurrentPage = pageNumber;
            // Only the Content of the paged result is kept; the model keeps the page number and
            // size that were requested.
            viewModel.ListMyFavorite = objPagination.Content.ToList();
            return viewModel;
        }

        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            var baseModel = await Process(moduleViewModel);
            // The base module fields from Process are copied onto the list model before
            // GetViewModel adds paging and list data.
            var viewModel = baseModel.AutoMap<ModuleViewModel, ArticleMyFavoriteViewModel>();

            viewModel = await GetViewModel(viewModel);
            var viewPath = this.GetViewPath(viewModel, ModuleName, $"{ModuleName}.cshtml");

            return View(viewPath, viewModel);
        }
    }
}
