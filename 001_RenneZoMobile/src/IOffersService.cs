/*
 * Offers on a listing: reads one offer or all offers for a buyer and role, gets the data needed to
 * make an offer, saves an offer, and uploads a pre-approval.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IOffersService
    {
        Task<OfferDetailsRequest> GetOfferDetails(string offerId, string userRole, string propertyId);
        Task<List<OfferDetailsRequest>> GetOffers(string listingId, string propertyId, string buyerId, string userRole, bool isShowLoader = true);
        Task<OffersRequest> GetMakeOfferDetails(string listingId, string propertyId, string buyerId, string userRole, bool isShowLoader = true);
        Task<string> SaveOffer(OfferDetailsRequest offerDetailsRequest);
        /// <summary>
        /// Returns OffersRequest, the same type GetMakeOfferDetails returns.
        /// </summary>
        Task<OffersRequest> UploadOfferPreApproval(PartialOfferInputParams partialOfferInputParams);
    }
}
