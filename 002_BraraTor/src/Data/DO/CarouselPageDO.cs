/*
 * Carousel container whose Children are the PageDOs built from the service carousel pages, in
 * their original order. CurrentPage, when the service sets one, is built as a separate PageDO, so
 * it is never the same instance as any entry in CarouselPages.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    public class CarouselPageDO : AppPageDO
    {
        [Ignore]
        public List<PageDO> CarouselPages { get; set; }
        [Ignore]
        public PageDO CurrentPage { get; set; }

        [Ignore]
        public override List<PageDO> Children { get { return CarouselPages; } }

        public CarouselPageDO()
        {
        }

        public CarouselPageDO(MMPServiceClient.CarouselPage carouselPage, bool isLogin) : base(carouselPage, isLogin)
        {
            if (carouselPage.currentPage != null)
            {
                CurrentPage = new PageDO(carouselPage.currentPage);
            }

            CarouselPages = new List<PageDO>();
            foreach (MMPServiceClient.Page p in carouselPage.carouselPages)
            {
                CarouselPages.Add(new PageDO(p));
            }
        }
    }
}
