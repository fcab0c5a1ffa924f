// Stand-in portal host (not available here): loads the module, signs in with a plain cookie, serves the account page.
using GALREVAN.FileManagementService.Business;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Business;
using GALREVAN.PersonalizationService.Business.MyFavorite;
using GALREVAN.PortalModules.UserAccountInformation.Controllers;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Security.Claims;
using Weikio.PluginFramework.Abstractions;

var builder = WebApplication.CreateBuilder(args);
var accountUrl = builder.Configuration["PortalSetting:AccountProfileEditUrl"];

builder.Services.AddSingleton(builder.Configuration.GetSection("TenantSettings").Get<TenantSettings>());
builder.Services.AddSingleton<IPluginCatalog, PluginCatalog>();
builder.Services.AddSingleton<IPortalSettingService, PortalSettingService>();
builder.Services.AddSingleton<IUserService, UserService>();
builder.Services.AddSingleton<IFileValidator, FileValidator>();
builder.Services.AddSingleton<IFileService, FileService>();
builder.Services.AddSingleton<IMyFavoriteService, MyFavoriteService>();
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme).AddCookie();
builder.Services.AddMvc()
    .AddRazorPagesOptions(options => options.Conventions.AddPageRoute("/Portal", accountUrl.TrimStart('/')))
    .AddApplicationPart(typeof(UserAccountInformationController).Assembly);

var app = builder.Build();
app.UseStaticFiles();
app.UseAuthentication();
app.MapControllers();
app.MapRazorPages();
app.MapGet("/login/{userId:guid}", async (Guid userId, HttpContext context) =>
{
    var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, userId.ToString()) },
        CookieAuthenticationDefaults.AuthenticationScheme);
    await context.SignInAsync(new ClaimsPrincipal(identity));
    return Results.LocalRedirect(accountUrl);
});
app.Run();

class PluginCatalog : IPluginCatalog
{
}
