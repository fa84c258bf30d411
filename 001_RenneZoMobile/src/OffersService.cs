/*
 * Wraps the offer calls to the server: reading one offer, reading a list of offers, reading
 * make-offer details, saving an offer, and uploading a pre-approval document as a multipart form.
 * Each method hides the shared UserDialogs loading indicator once the request finishes. The
 * indicator is shown first unless a caller passes isShowLoader as false. Exceptions are never
 * rethrown: they are logged, the indicator is hidden, and the method returns its default of null
 * or an empty string, so callers must treat that value as failure. Only GetOffers writes to local
 * storage, where it replaces the cached OfferDetailsRequest rows with the fetched list.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class OffersService : BaseService, IOffersService
    {
        /// <summary>
        /// Returns the single offer deserialized from the response to the offerId, userRole and
        /// propertyId query. The null check does not change the outcome: null comes back both when
        /// the server gives nothing and when the request throws.
        /// </summary>
        public async Task<OfferDetailsRequest> GetOfferDetails(string offerId, string userRole, string propertyId)
        {
            OfferDetailsRequest offerDetailsRequest = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                offerDetailsRequest = await GetAsync<OfferDetailsRequest>($"{Configuration.GetOffersDetailsUrl}?offerId={offerId}&userRole={userRole}&propertyId={propertyId}");
                UserDialogs.Instance.HideLoading();
                if (offerDetailsRequest != null)
                {
                    return offerDetailsRequest;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return offerDetailsRequest;
        }

        /// <summary>
        /// The buyerId argument is sent as the userId query parameter. The fetched list is both
        /// cached locally and returned, and null is returned after an exception.
        /// </summary>
        public async Task<List<OfferDetailsRequest>> GetOffers(string listingId, string propertyId, string buyerId, string userRole, bool isShowLoader = true)
        {
            List<OfferDetailsRequest> lstOfferDetailsRequest = null;
            try
            {
                if (isShowLoader)
                {
                    UserDialogs.Instance.ShowLoading();
                }

                lstOfferDetailsRequest = await GetAsync<List<OfferDetailsRequest>>($"{Configuration.GetOffersUrl}?listingId={listingId}&propertyId={propertyId}&userId={buyerId}&userRole={userRole}");
                UserDialogs.Instance.HideLoading();

                if (lstOfferDetailsRequest != null)
                {
                    // The cache is cleared before inserting, so the local table mirrors only the
                    // latest fetch instead of growing. This runs only on a non-null response, so a
                    // failed call keeps the earlier rows. An empty list clears the table and
                    // inserts nothing.
                    SQLClient<OfferDetailsRequest>.Instance.DeleteAll();
                    SQLClient<OfferDetailsRequest>.Instance.InsertAll(lstOfferDetailsRequest);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return lstOfferDetailsRequest;
        }

        /// <summary>
        /// Unlike GetOffers, buyerId is sent under its own buyerId name here. Nothing is cached,
        /// and null is returned when the call throws.
        /// </summary>
        public async Task<OffersRequest> GetMakeOfferDetails(string listingId, string propertyId, string buyerId, string userRole, bool isShowLoader = true)
        {
            OffersRequest offersRequest = null;
            try
            {
                if(isShowLoader)
                {
                    UserDialogs.Instance.ShowLoading();
                }
                offersRequest = await GetAsync<OffersRequest>($"{Configuration.GetMakeOfferDetailsUrl}?listingId={listingId}&propertyId={propertyId}&buyerId={buyerId}&userRole={userRole}");
                UserDialogs.Instance.HideLoading();
                return offersRequest;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return offersRequest;
        }

        /// <summary>
        /// Posts the whole offer as JSON and returns the raw response text unchanged. The initial
        /// empty string is what a caller gets after an exception.
        /// </summary>
        public async Task<string> SaveOffer(OfferDetailsRequest offerDetailsRequest)
        {
            string response = "";
            try{
                var serviceJson = JsonConvert.SerializeObject(offerDetailsRequest).ToString();
                UserDialogs.Instance.ShowLoading();
                response = await PostStringAsync($"{Configuration.SaveOfferUrl}", serviceJson);
                UserDialogs.Instance.HideLoading();
                return response;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return response;
        }
        /// <summary>
        /// Builds a multipart form from the input and posts it. The response is returned as
        /// OffersRequest, or null if anything throws.
        /// </summary>
        public async Task<OffersRequest> UploadOfferPreApproval(PartialOfferInputParams partialOfferInputParams)
        {
            OffersRequest offersRequest = null;
            try
            {
                MultipartFormDataContent multiPartContent = new MultipartFormDataContent();
                // The file part is optional, so a call with no bytes still sends all the text
                // fields, for example to delete a file named in DeleteFileName.
                if (partialOfferInputParams.File != null)
                {
                    var fileToSend = new ByteArrayContent(partialOfferInputParams.File);
                    // The part name comes from the current UTC tick count plus the extension, with
                    // no separator added. Ticks 638000000000000000 and ".pdf" give
                    // "638000000000000000.pdf", so FileExtension must carry its own leading dot.
                    multiPartContent.Add(fileToSend, "FormFile", $"{DateTime.UtcNow.Ticks}{ partialOfferInputParams.FileExtension}");
                }
                // Each text field swaps null for an empty string because StringContent does not
                // accept null. This also means every named form part is always present in the
                // request.
                multiPartContent.Add(new StringContent(partialOfferInputParams.OfferId != null ? partialOfferInputParams.OfferId : string.Empty), "OfferId");
                multiPartContent.Add(new StringContent(partialOfferInputParams.DeleteFileName == null ? string.Empty : partialOfferInputParams.DeleteFileName), "DeleteFileName");
                multiPartContent.Add(new StringContent(partialOfferInputParams.ListingId != null ? partialOfferInputParams.ListingId : string.Empty), "ListingId");
                multiPartContent.Add(new StringContent(partialOfferInputParams.PropertyId != null ? partialOfferInputParams.PropertyId : string.Empty), "PropertyId");
                multiPartContent.Add(new StringContent(partialOfferInputParams.BuyerId != null ? partialOfferInputParams.BuyerId : string.Empty), "BuyerId");
                multiPartContent.Add(new StringContent(partialOfferInputParams.OfferBy != null ? partialOfferInputParams.OfferBy : string.Empty), "OfferBy");
                multiPartContent.Add(new StringContent(partialOfferInputParams.OfferType != null ? partialOfferInputParams.OfferType : string.Empty), "OfferType");
                multiPartContent.Add(new StringContent(partialOfferInputParams.SellerAgentId != null ? partialOfferInputParams.SellerAgentId : string.Empty), "SellerAgentId");
                multiPartContent.Add(new StringContent(partialOfferInputParams.SellerId != null ? partialOfferInputParams.SellerId : string.Empty), "SellerId");
                multiPartContent.Add(new StringContent(partialOfferInputParams.BuyerAgentId != null ? partialOfferInputParams.BuyerAgentId : string.Empty), "BuyerAgentId");
                multiPartContent.Add(new StringContent(partialOfferInputParams.UploadingFileType != null ? partialOfferInputParams.UploadingFileType : string.Empty), "UploadingFileType");

                // The indicator is shown only after the form is fully built, just before the post.
                UserDialogs.Instance.ShowLoading();
                offersRequest = await PostAsync<OffersRequest>($"{Configuration.UploadOfferDocsUrl}", multiPartContent);
                UserDialogs.Instance.HideLoading();
                return offersRequest;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return offersRequest;
        }
    }
}
