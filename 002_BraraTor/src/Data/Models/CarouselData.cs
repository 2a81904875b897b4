using Xamarin.Forms;

namespace BraraTor.Data.Models
{
    /// <summary>
    /// Carousal data model class containing the values meant for Image slider.
    /// </summary>
    public class CarouselData
    {
        // internal variables to store attribute values.
        private string _backGroundImage = "";
        private string _trackerImage = "";
        private string _pageImage = "";
        private string _backGroundColor = "#ffffff";
        private string _titleColor = "#000000";
        private string _titleFont = "Raleway";
        private int _titleSize = 16;
        private string _msgColor = "#cccccc";
        private string _msgFont = "Raleway";
        private int _msgSize = 12;
        /// <summary>
        /// -1 is the value ImageSize reads when it is never set.
        /// </summary>
        private int _imgSize = -1;

        /// <summary>
        /// Background image.
        /// </summary>
        public string BackgroundImage
        {
            get { return _backGroundImage; }
            // Null or empty becomes "". Otherwise iOS and Windows get "Images/" + name + ".png"
            // while Android keeps the bare name, e.g. "logo" becomes "Images/logo.png" on iOS and
            // stays "logo" on Android. Pass the bare name, not a path; a value already holding the
            // prefix gets it twice.
            set { _backGroundImage = string.IsNullOrEmpty(value) ? "" : Device.OnPlatform<string>("Images/" + value + ".png", value, "Images/" + value + ".png"); }
        }
        /// <summary>
        /// Image to show for 'selected' page. In other words it appears as landmark denoting presence   in a  page
        /// </summary>
        public string TrackerImage
        {
            get { return _trackerImage; }
            // Same platform path rule as BackgroundImage.
            set { _trackerImage = string.IsNullOrEmpty(value) ? "" : Device.OnPlatform<string>("Images/" + value + ".png", value, "Images/" + value + ".png"); }
        }
        /// <summary>
        /// Page image.
        /// </summary>
        public string PageImage
        {
            get { return _pageImage; }
            // Same platform path rule as BackgroundImage.
            set { _pageImage = string.IsNullOrEmpty(value) ? "" : Device.OnPlatform<string>("Images/" + value + ".png", value, "Images/" + value + ".png"); }
        }
        /// <summary>
        /// Title.
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Message/Description to show at the bottom.
        /// </summary>
        public string Message { get; set; }
        public int ImageSize
        {
            get { return _imgSize; }
            set { _imgSize = value; }
        }
        public string BackGroundColor
        {
            get { return _backGroundColor; }
            set { _backGroundColor = value; }
        }
        public string TitleColor
        {
            get { return _titleColor; }
            set { _titleColor = value; }
        }
        public string TitleFont
        {
            get { return _titleFont; }
            set { _titleFont = value; }
        }
        public int TitleSize
        {
            get { return _titleSize; }
            set { _titleSize = value; }
        }
        public string MessageColor
        {
            get { return _msgColor; }
            set { _msgColor = value; }
        }
        public string MessageFont
        {
            get { return _msgFont; }
            set { _msgFont = value; }
        }
        public int MessageSize
        {
            get { return _msgSize; }
            set { _msgSize = value; }
        }
    }
}
