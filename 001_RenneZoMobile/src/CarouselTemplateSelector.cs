/*
 * Chooses which cell template a Xamarin.Forms carousel or message list shows for each bound item,
 * with one DataTemplateSelector per kind of screen model. Each selector builds its templates once
 * in its constructor and keeps them in properties or fields, so every matching item gets the same
 * DataTemplate instance. OnSelectTemplate casts the item to the model type it expects and tests
 * that model's fields in a fixed order. The first field that is set decides the template, and the
 * later checks are not reached. Most selectors return null when the item is not the expected model
 * type.
 */
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Picks a cell by which contact channel the CarousalModel carries. The checks run Call, Email,
    /// Video, then Message, so an item with both Call and Email set gets the call cell. An item
    /// with none of the four set falls back to the phone cell.
    /// </summary>
    public class CarouselTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CallCarouselViewCell { get; private set; }
        public DataTemplate EmailCarouselViewCell { get; private set; }
        public DataTemplate VideoCarouselViewCell { get; private set; }
        public DataTemplate MessageCarouselViewCell { get; private set; }
        public DataTemplate PhoneCarouselViewCell { get; private set; }

        public CarouselTemplateSelector()
        {
            this.CallCarouselViewCell = new DataTemplate(typeof(CallCarouselViewCell));
            this.EmailCarouselViewCell = new DataTemplate(typeof(EmailCarouselViewCell));
            // These three are instances of the cell classes themselves, not DataTemplates wrapping
            // a type. Those classes must therefore be assignable to DataTemplate, and the selector
            // hands out that single instance for every matching item.
            this.VideoCarouselViewCell = new VideoCarouselViewCell();
            this.MessageCarouselViewCell = new MessageCarouselViewCell();
            this.PhoneCarouselViewCell = new PhoneCarouselViewCell();
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var contact = item as CarousalModel;

            if (contact == null)
                return null;
            else if (contact.Call != null)
                return this.CallCarouselViewCell;
            else if (contact.Email != null)
                return this.EmailCarouselViewCell;
            else if (contact.Video != null)
                return this.VideoCarouselViewCell;
            else if (contact.Message != null)
                return this.MessageCarouselViewCell;
            else
                return this.PhoneCarouselViewCell;
        }
    }

    /// <summary>
    /// Uses the same first-match order for home detail items: House, then Building, then Utilities.
    /// An item with none of those set shows the room cell.
    /// </summary>
    public class HomeDetailTemplateSelector : DataTemplateSelector
    {
        public DataTemplate HouseCarousalViewCell { get; private set; }
        public DataTemplate BuildingCarouselViewCell { get; private set; }
        public DataTemplate UtilitiesCarouselViewCell { get; private set; }
        public DataTemplate RoomCarouselViewCell { get; private set; }

        public HomeDetailTemplateSelector()
        {
            HouseCarousalViewCell = new DataTemplate(typeof(HouseCarousalViewCell));
            BuildingCarouselViewCell = new DataTemplate(typeof(BuildingCarouselViewCell));
            UtilitiesCarouselViewCell = new DataTemplate(typeof(UtilitiesCarouselViewCell));
            RoomCarouselViewCell = new DataTemplate(typeof(RoomCarouselViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var details = item as HomeDetailCarouselModel;
            if (details == null)
                return null;
            else if (details.House != null)
                return HouseCarousalViewCell;
            else if (details.Building != null)
                return BuildingCarouselViewCell;
            else if (details.Utilities != null)
                return UtilitiesCarouselViewCell;
            return RoomCarouselViewCell;
        }
    }

    public class HomValueTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ValueCarousalViewCell { get; private set; }
        public DataTemplate VerficationCarousalViewCell { get; private set; }
        public DataTemplate ComparableCarouselViewCell { get; private set; }

        public HomValueTemplateSelector()
        {
            ValueCarousalViewCell = new DataTemplate(typeof(ValueCarouselViewCell));
            VerficationCarousalViewCell = new DataTemplate(typeof(VerificationCarouselViewCell));
            ComparableCarouselViewCell = new DataTemplate(typeof(ComparableCarouselViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var details = item as HomeValueCarouselModel;
            if (details == null)
                return null;
            else if (details.ValueTab != null && details.IsComparableTab != true)
                return ValueCarousalViewCell;
            else if (details.ValueTab != null && details.IsComparableTab == true)
                return ComparableCarouselViewCell;

            return VerficationCarousalViewCell;
        }
    }

    public class PhotosVideoTemplateSelector : DataTemplateSelector
    {
        public DataTemplate AllPhotosVideoCarouselViewCell { get; private set; }
        public DataTemplate PhotosCarouselViewCell { get; private set; }
        public DataTemplate VideosCarouselViewCell { get; private set; }


        public PhotosVideoTemplateSelector()
        {
            this.AllPhotosVideoCarouselViewCell = new DataTemplate(typeof(AllPhotosVideoCarouselViewCell));
            this.PhotosCarouselViewCell = new DataTemplate(typeof(PhotosCarouselViewCell));
            this.VideosCarouselViewCell = new DataTemplate(typeof(VideosCarouselViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var details = item as PhotosVideoCarouselModel;

            // The first non-null tab view model, in the order All, Photos, Videos, picks the cell.
            // When none of them is set, no template is returned.
            if (details.AllTabViewModel != null)
                return AllPhotosVideoCarouselViewCell;
            else if (details.PhotosTabViewModel != null)
                return PhotosCarouselViewCell;
            else if (details.VideosTabViewModel != null)
                return VideosCarouselViewCell;

            return null;
        }
    }

    public class DirectSaleTemplateSelector : DataTemplateSelector
    {
        public DataTemplate StatusCarouselViewCell { get; private set; }
        public DataTemplate GenealogyCarouselViewCell { get; private set; }
        public DataTemplate PayoutCarouselViewCell { get; private set; }


        public DirectSaleTemplateSelector()
        {
            this.StatusCarouselViewCell = new DataTemplate(typeof(StatusCarouselViewCell));
            this.GenealogyCarouselViewCell = new DataTemplate(typeof(GenealogyCarouselViewCell));
            this.PayoutCarouselViewCell = new DataTemplate(typeof(PayoutCarouselViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var details = item as DirectSaleModel;

            if (details == null)
                return null;
            else if (details.PayoutCarousel != null && details.PayoutCarousel.Value)
                return PayoutCarouselViewCell;
            else if (details.Status != null)
                return StatusCarouselViewCell;

            return GenealogyCarouselViewCell;
        }
    }

    public class UserDashboardTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CyviRaCarouselViewCell { get; private set; }

        public UserDashboardTemplateSelector()
        {
            // The dashboard cell is a single HomeExpertCarouselViewCell instance stored as a
            // DataTemplate, so that class must be assignable to DataTemplate.
            CyviRaCarouselViewCell = new HomeExpertCarouselViewCell();
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Only items whose CyviRa is set get a template; every other item gets null.
            if ((item as DashboardCarousalModel).CyviRa != null)
                return CyviRaCarouselViewCell;
            return null;
        }
    }

    public class MessageTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// These templates are private fields because only OnSelectTemplate reads them.
        /// </summary>
        private DataTemplate IncomingMessage;
        private DataTemplate OutgoingMessage;

        public MessageTemplateSelector()
        {
            IncomingMessage = new DataTemplate(typeof(IncomingMessageViewCell));
            OutgoingMessage = new DataTemplate(typeof(OutgoingMessageViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var message = item as MessageList;
            if (message == null)
                return null;

            // Only MessageType.Incoming maps to the incoming cell; any other message type is shown
            // as outgoing.
            return message.MessageType == MessageType.Incoming ? IncomingMessage : OutgoingMessage;
        }
    }

    public class UserProfileTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ProfileCarousalViewCell { get; private set; }
        public DataTemplate FundingCarousalViewCell { get; private set; }

        public UserProfileTemplateSelector()
        {
            this.ProfileCarousalViewCell = new DataTemplate(typeof(ProfileCarousalViewCell));
            this.FundingCarousalViewCell = new DataTemplate(typeof(FundingCarousalViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var contact = item as UserProfileCarouselModel;

            if (contact == null)
                return null;
            else if (contact.ProfileViewModel != null)
                return this.ProfileCarousalViewCell;
            else
                return this.FundingCarousalViewCell;
        }
    }
}
