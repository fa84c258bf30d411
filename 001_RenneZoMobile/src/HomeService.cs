/*
 * Fetches the home service requests, quotes and vendor invoices for a property listing from the
 * web API. All three methods follow one pattern: show the loading indicator, GET a URL built from
 * a configured base plus query parameters, hide the indicator, and return the list. They return
 * null if the response was null or an exception was logged.
 */
using Acr.UserDialogs;
using RenneZo.Mobile;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class HomeService : BaseService, IHomeService
    {
        /// <summary>
        /// The parameters come as propertyId then listingId, the reverse of GetQuotesByListingId,
        /// while the URL lists listingId first; positional callers must match this signature.
        /// </summary>
        public async Task<List<HomeService_DTO>> GetHomeServiceRequests(string propertyId, string listingId)
        {
            List<HomeService_DTO> lsHomeServiceRequests = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                var data = await GetAsync<List<HomeService_DTO>>(Configuration.GetHomeServicesRequestUrl+"?listingId="+listingId + "&propertyId=" + propertyId );
                UserDialogs.Instance.HideLoading();
                if (data != null)
                {
                    lsHomeServiceRequests = data;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            // A null response and a caught exception both return null, so callers must null-check
            // before iterating.
            return lsHomeServiceRequests;
        }

        public async Task<List<PropertyQuote>> GetQuotesByListingId(string listingId, string propertyId, string homeServiceId)
        {
            List<PropertyQuote> lstQuotes = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                var data = await GetAsync<List<PropertyQuote>>(Configuration.GetQuotesByPropertyUrl + "?listingId=" + listingId + "&propertyId=" + propertyId + "&homeServiceId=" + homeServiceId);
                UserDialogs.Instance.HideLoading();
                if (data != null)
                {
                    lstQuotes = data;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return lstQuotes;
        }

        /// <summary>
        /// Like GetHomeServiceRequests, propertyId comes before listingId here, even though the
        /// method name mentions the listing id.
        /// </summary>
        public async Task<List<VendorInvoiceDetails_DTO>> GetVendorInvoicesByListingId(string propertyId, string listingId, string homeServiceId)
        {
            List<VendorInvoiceDetails_DTO> lstQuotes = null;
            try
            {
                UserDialogs.Instance.ShowLoading();
                var data = await GetAsync<List<VendorInvoiceDetails_DTO>>(Configuration.GetInvoicesByProperty + "?listingId=" + listingId + "&propertyId=" + propertyId + "&homeServiceId=" + homeServiceId);
                UserDialogs.Instance.HideLoading();
                if (data != null)
                {
                    lstQuotes = data;
                }
            }

            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return lstQuotes;
        }
    }
}
