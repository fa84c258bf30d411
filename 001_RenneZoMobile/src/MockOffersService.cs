/*
 * Answers the offers interface with fixed results: saving an offer always reports "success"
 * whatever it is given, and every other member yields null.
 */
#region Namespaces
using System.Collections.Generic;
using System.Threading.Tasks;
#endregion
namespace RenneZo.Mobile
{
    public class MockOffersService : BaseService, IOffersService
    {
        /// <summary>
        /// The isShowLoader flag has no effect here; the result is null either way.
        /// </summary>
        public async Task<OffersRequest> GetMakeOfferDetails(string listingId, string propertyId, string buyerId, string userRole, bool isShowLoader = true)
        {
            return null;
        }

        public async Task<OfferDetailsRequest> GetOfferDetails(string offerId, string userRole, string propertyId)
        {
            return null;
        }

        public async Task<List<OfferDetailsRequest>> GetOffers(string listingId, string propertyId, string buyerId, string userRole, bool isShowLoader = true)
        {
          
                // Null, not an empty list, so callers that enumerate the result must check for
                // null first.
                return null;
        }

        public async Task<string> SaveOffer(OfferDetailsRequest offerDetailsRequest)
        {
            return "success";
        }

        public async Task<OffersRequest> UploadOfferPreApproval(PartialOfferInputParams partialOfferInputParams)
        {
            return null;
        }
    }
}
