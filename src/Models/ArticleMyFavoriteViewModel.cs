/*
 * Carries one page of favorite-service records, plus the page number and size that were requested,
 * on top of the shared module fields.
 */
using GALREVAN.Framework.MvcModules;
using GALREVAN.PersonalizationService.Entities;
using System.Collections.Generic;

namespace GALREVAN.PortalModules.UserAccountInformation.Models
{
    public class ArticleMyFavoriteViewModel : ModuleViewModel
    {
        public List<MyFavoriteEntity> ListMyFavorite { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
    }
}
