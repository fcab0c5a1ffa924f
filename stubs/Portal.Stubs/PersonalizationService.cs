// Stand-in for the portal's personalization service (not available here): articles from the host's settings.
using GALREVAN.Framework.Common;
using GALREVAN.PersonalizationService.Entities;
using GALREVAN.PersonalizationService.Models.MyFavorite;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALREVAN.PersonalizationService.Entities
{
    public class MyFavoriteEntity
    {
        public Guid OwnerId { get; set; }
        public bool IsFavorite { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public DateTime CreatedOnDate { get; set; }
    }
}

namespace GALREVAN.PersonalizationService.Models.MyFavorite
{
    public class MyFavoriteQueryModel
    {
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public string OwnerId { get; set; }
        public bool IsFavorite { get; set; }
        public string Sort { get; set; }
    }
}

namespace GALREVAN.PersonalizationService.Business.MyFavorite
{
    public interface IMyFavoriteService
    {
        Task<Pagination<MyFavoriteEntity>> GetAllAsync(Guid applicationId, MyFavoriteQueryModel query);
    }

    public class MyFavoriteService : IMyFavoriteService
    {
        private readonly List<MyFavoriteEntity> _favorites;

        public MyFavoriteService(IConfiguration configuration)
        {
            _favorites = configuration.GetSection("MyFavorites").Get<List<MyFavoriteEntity>>();
        }

        public Task<Pagination<MyFavoriteEntity>> GetAllAsync(Guid applicationId, MyFavoriteQueryModel query)
        {
            var favorites = _favorites.Where(favorite => favorite.OwnerId.ToString() == query.OwnerId
                                                         && favorite.IsFavorite == query.IsFavorite);
            if (!string.IsNullOrEmpty(query.Sort))
            {
                var property = typeof(MyFavoriteEntity).GetProperty(query.Sort.TrimStart('-'));
                favorites = query.Sort.StartsWith('-')
                    ? favorites.OrderByDescending(favorite => property.GetValue(favorite))
                    : favorites.OrderBy(favorite => property.GetValue(favorite));
            }
            return Task.FromResult(new Pagination<MyFavoriteEntity>()
            {
                Content = favorites.Skip((query.CurrentPage - 1) * query.PageSize).Take(query.PageSize).ToList()
            });
        }
    }
}
