/*
 * Handles the POST of the account form on the "account" route. It resolves the portal's profile
 * edit URL as the fallback return target and takes the user id from the request, not the form. A
 * new avatar image, if posted, is validated and uploaded. The birthdate format is then checked and
 * the full profile is sent to the user service. On success it redirects locally to returnUrl, or
 * "/" if that is empty. A null service result, or any exception, redirects back to the edit page
 * with returnUrl and an encoded error message, which the account view component reads.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Common;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.PortalModules.UserAccountInformation.Models;
using GALREVAN.PortalMVC.Controller;
using System;
using System.Globalization;
using System.Threading.Tasks;
using GALREVAN.Identity.Models.UserModels;
using System.Web;

namespace GALREVAN.PortalModules.UserAccountInformation.Controllers
{
    public class UserAccountInformationController : BaseMvcController
    {
        private readonly IPortalSettingService _portalSettingService;
        private readonly IUserService _userService;
        private readonly IFileService _fileService;
        private readonly IFileValidator _fileValidator;
        private readonly ILogger<UserAccountInformationController> _logger;
        
        public UserAccountInformationController(IPortalSettingService portalSettingService,
            IUserService userService, IFileService fileService, IFileValidator fileValidator,
            TenantSettings tenantSetting, ILogger<UserAccountInformationController> logger)
        : base(tenantSetting)
        {
            _portalSettingService = portalSettingService;
            _userService = userService;
            _fileService = fileService;
            _fileValidator = fileValidator;
            _logger = logger;
        }

        [Route("account")]
        [HttpPost]
        public async Task<IActionResult> UpdateAccountInfo(UserAccountInformationViewModel userAccountInformationViewModel, string returnUrl = null)
        {
            // These calls run before the try block, so a failure loading portal settings is not
            // caught here; accountPath must be known before the catch block builds its redirect.
            Guid applicationId = GetApplicationId();
            var portalSetting = await _portalSettingService.GetPortalSetting(applicationId);
            var accountPath = portalSetting.AccountProfileEditUrl;

            try
            {
                // With no returnUrl posted, the user lands back on the profile edit page after
                // saving.
                if (string.IsNullOrEmpty(returnUrl))
                {
                    returnUrl = Url.Content(accountPath);
                }
                // The posted UserId is overwritten with the signed-in user's id, so the form
                // cannot choose which account is updated.
                userAccountInformationViewModel.UserId = GetUserId();
                // Identifies the caller to the file and user services; UserName and FullName come
                // from the posted form.
                RequestUser actor = new RequestUser()
                {
                    ApplicationId = applicationId,
                    UserId = userAccountInformationViewModel.UserId,
                    UserName = userAccountInformationViewModel.UserName,
                    FullName = userAccountInformationViewModel.Name,
                    IsSuperUser = false,
                };

                // Upload runs only when a file was posted; otherwise AvatarUrl keeps whatever
                // value the form sent.
                if (userAccountInformationViewModel.AvatarFile != null)
                {
                    // Tiến hành upload file
                    await _fileValidator.ValidFile(userAccountInformationViewModel.AvatarFile);

                    // The type is judged from the file name; any non-image type throws, and the
                    // catch block turns that into the generic error redirect.
                    var fileType = FileUtils.GetFileType(userAccountInformationViewModel.AvatarFile.FileName);
                    if (fileType != FileTypeEnum.Image)
                    {
                        throw new ArgumentException("UploadFileMustBeImage");
                    }

                    var fileEntity = userAccountInformationViewModel.AvatarFile.ConvertIFormFileToFileEntity(applicationId, actor);
                    fileEntity = await _fileService.UploadAsync(applicationId, fileEntity, userAccountInformationViewModel.AvatarFile, actor);
                    // A null upload result leaves AvatarUrl as posted, and a result without
                    // metadata sets it to null.
                    if (fileEntity != null)
                    {
                        userAccountInformationViewModel.AvatarUrl = fileEntity.FileMetadataObject?.AbsoluteUri;
                    }
                }

                // Example: "05/03/1990" parses to 5 March 1990; an empty value fails parsing
                // without error and stores no birthdate; "1990-03-05" throws InvalidBirthdate.
                var isBirthdate = DateTime.TryParseExact(userAccountInformationViewModel.Birthdate, "dd/MM/yyyy",
                                       CultureInfo.InvariantCulture, DateTimeStyles.None, out var birthdate);
                if (!isBirthdate && !string.IsNullOrEmpty(userAccountInformationViewModel.Birthdate))
                {
                    throw new ArgumentException("InvalidBirthdate");
                }

                // Sends the whole profile every time, taking each field from the form as posted,
                // with TypeObj fixed to Tenant and IsActive to true.
                var updatedIdmUser = await _userService.UpdateAsync(applicationId, userAccountInformationViewModel.UserId, new UserUpdateRequestModel()
                {
                    Id = userAccountInformationViewModel.UserId,
                    AvatarUrl = userAccountInformationViewModel.AvatarUrl,
                    Name = userAccountInformationViewModel.Name,
                    Email = userAccountInformationViewModel.Email,
                    PhoneNumber = userAccountInformationViewModel.PhoneNumber,

                    UserDetail = new UserDetail()
                    {
                        Address = userAccountInformationViewModel.Address,
                        Gender = userAccountInformationViewModel.Gender,
                        Birthdate = isBirthdate ? birthdate : null,
                    },
                    TypeObj = UserTypeEnum.Tenant,
                    IsActive = true
                }, actor);

                if (updatedIdmUser != null)
                {
                    // This second check covers the case where Url.Content returned null or empty
                    // because the portal's edit path is unset.
                    if (string.IsNullOrEmpty(returnUrl))
                    {
                        returnUrl = "/";
                    }
                    return LocalRedirect(returnUrl);
                }
                else
                {
                    // returnUrl is inserted as given while the message is URL-encoded; the account
                    // view component reads both back from the query.
                    var redirectUrl = $"{Url.Content(accountPath)}?returnUrl={returnUrl}&error={HttpUtility.UrlEncode("Cập nhật thông tin thất bại")}";
                    return LocalRedirect(redirectUrl);
                }
            }
            catch (Exception ex)
            {
                // Every exception, including the ArgumentExceptions thrown above, is logged and
                // shown with one generic message, so the specific error key appears only in the
                // log.
                _logger.LogError(ex, "");
                var redirectUrl = $"{Url.Content(accountPath)}?returnUrl={returnUrl}&error={HttpUtility.UrlEncode("Lỗi không xác định")}";
                return LocalRedirect(redirectUrl);
            }
        }
    }
}
