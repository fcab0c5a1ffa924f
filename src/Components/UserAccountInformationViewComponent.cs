/*
 * Renders the account details form for the signed-in user. It runs the module's Process step and
 * resolves the view path. It then loads the user record and copies profile, group and detail
 * fields into a UserAccountInformationViewModel. Any error and returnUrl query values are added as
 * well; the update controller appends these when it redirects back after a failed save. Without a
 * user id, the same view is rendered with only the base model.
 */
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.Identity.Models.UserModels;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.PortalModules.UserAccountInformation.Models;
using System;
using System.Threading.Tasks;
using Weikio.PluginFramework.Abstractions;

namespace GALREVAN.PortalModules.UserAccountInformation.Components
{
    public class UserAccountInformationViewComponent : BaseModuleComponent
    {
        private readonly IUserService _userService;

        public UserAccountInformationViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog,
            IPortalSettingService portalSettingService, TenantSettings tenantSetting,
            IUserService userService)
            : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
        {
            _userService = userService;
        }

        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            // Read from the query as is and handed to the view model, so a redirect from the
            // update action can show its message and keep the original return target.
            var errorMessage = this.HttpContext.Request.Query["error"];
            var returnUrl = this.HttpContext.Request.Query["returnUrl"];

            var baseViewModel = await Process(moduleViewModel);
            var viewPath = this.GetViewPath(baseViewModel, "UserAccountInformation", "UserAccountInformation.cshtml");

            var userId = GetUserId();
            var applicationId = GetApplicationId();
            // A null or empty Guid counts as no signed-in user; the view then gets the plain base
            // model with no user fields.
            if (userId == null || userId == Guid.Empty)
            {
                return View(viewPath, baseViewModel);
            }
            var user = await _userService.FindAsync(applicationId, userId.Value);

            var viewModel = new UserAccountInformationViewModel()
            {
                UserId = user.Id,
                UserName = user.UserName,

                Name = user.Name,
                Email = user.Email,
                PhoneNumber = user.PhoneNumber,

                Birthdate = user.UserDetail.Birthdate?.ToString("dd/MM/yyyy")
                            ?? string.Empty,
                Gender = user.UserDetail.Gender,
                GroupId = user.GroupId,
                GroupName = user.GroupName,
                GroupType = user.GroupType,

                Address = user.UserDetail.Address,

                AvatarUrl = user.AvatarUrl,
                ErrorMessage = errorMessage,
                ReturnUrl = returnUrl,
            };

            // Copies the module's base fields from the Process result into the filled user model,
            // so the view receives both.
            viewModel = baseViewModel.AutoMap(viewModel);

            return View(viewPath, viewModel);
        }
    }
}
