/*
 * Holds the ordered list of carousel pages. The constructor starts it empty, so CarouselList stays
 * non-null unless a caller assigns null through the setter.
 */
using System.Collections.Generic;

namespace BraraTor.Data.Models
{
    /// <summary>
    /// Image slider page data.
    /// </summary>
    public class CarouselDataSet
    {
        private List<CarouselData> _carouselData;
        public CarouselDataSet()
        {
            _carouselData = new List<CarouselData>();
        }

        public List<CarouselData> CarouselList
        {
            get
            {
                return _carouselData;
            }
            set
            {
                _carouselData = value;
            }

        }
    }
}
