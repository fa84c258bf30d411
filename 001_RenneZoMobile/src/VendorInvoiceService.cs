/*
 * Creates and lists vendor invoices and computes and commits tax on them through BaseService's
 * HTTP helpers, with a loading dialog around each call. Invoice creation posts a JSON body, while
 * the lookups send their inputs in the query string. The two tax calls percent-encode every query
 * value through EscapeQueryValue. The string-returning methods fall back to an empty string on
 * failure, while the list and tax methods return null, so callers must check for both.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
    public class VendorInvoiceService : BaseService , IVendorInvoiceService
    {
        /// <summary>
        /// Serializes the request and posts it with PostStringAsync, returning the raw response
        /// text.
        /// </summary>
        public async Task<string> CreateVendorInvoice(VendorInvoiceRequest invoice)
        {
            try
            {               
                
                // Serialize our concrete class into a JSON String
                var json = JsonConvert.SerializeObject(invoice);
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                // Send it to Your API

                string res = await PostStringAsync(Configuration.CreateVendorInvoiceUrl, json);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                if (res != null)
                {
                    return res;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            // Reached when the response was null or an exception was logged. The empty string is
            // the only failure signal the caller gets.
            return "";
        }

        public async Task<List<VendorInvoiceDetails_DTO>> GetInvoicesbyVendor(string vendorId)
        {
            List<VendorInvoiceDetails_DTO> vendorInvoices = null;
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                vendorInvoices = await GetAsync<List<VendorInvoiceDetails_DTO>>(Configuration.GetInvoicesByVendorUrl + "?vendorId=" + vendorId);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                return vendorInvoices;
            }
            catch (Exception ex)
            {
                ex.LogException();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            } return vendorInvoices;
        }

        public async Task<List<VendorInvoiceDetails_DTO>> GetInvoicesBySeller(string propertyId, string listingId)
        {
            List<VendorInvoiceDetails_DTO> vendorInvoices = null;
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                // Both values are appended as given, unlike in the tax methods below, so
                // propertyId "p1" and listingId "l2" give "?propertyId=p1&listingId=l2".
                vendorInvoices =  await GetAsync<List<VendorInvoiceDetails_DTO>>(Configuration.GetInvoicesBySellerUrl + "?propertyId=" + propertyId+ "&listingId="+listingId );
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                return vendorInvoices;
            }
            catch (Exception ex)
            {
                ex.LogException();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            } return vendorInvoices;
        }

        /// <summary>
        /// Returns whatever GetAsync yields, which may be null. Only the exception path is turned
        /// into an empty string.
        /// </summary>
        public async Task<string> CreateInvoiceNumber(string vendorId)
        {
          
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                string invoice = await GetAsync<string>(Configuration.CreateInvoiceNumberUrl + "?vendorId=" + vendorId);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                return invoice;
            }
            catch (Exception ex)
            {
                ex.LogException();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            return "";
        }

        /// <summary>
        /// Converts any value to text and percent-encodes it for a query string. Convert.ToString
        /// turns a null object into an empty string and the ?? covers any remaining null, so a
        /// missing value becomes an empty parameter. For example, "A &amp; B" becomes
        /// "A%20%26%20B".
        /// </summary>
        private static string EscapeQueryValue(object value)
        {
            return Uri.EscapeDataString(Convert.ToString(value) ?? "");
        }

        public async Task<TaxCalculationResponseModel> GetTaxCalculationAmount(TaxCalculationInputParams taxCalculationInputParams)
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                   // Sends every ship-to and bill-to field plus the SKU as separate query
                   // parameters in a fixed order. A null field yields an empty parameter such as
                   // "&ShipTo_City=&" rather than being left out.
                   var taxCalculationResponseModel = await GetAsync<TaxCalculationResponseModel>(Configuration.GetTaxAmountUrl + "?ShipTo_FullName=" + EscapeQueryValue(taxCalculationInputParams?.ShipTo_FullName) + "&ShipTo_Address=" + EscapeQueryValue(taxCalculationInputParams?.ShipTo_Address) +
                   "&ShipTo_City=" + EscapeQueryValue(taxCalculationInputParams?.ShipTo_City) + "&ShipTo_State=" + EscapeQueryValue(taxCalculationInputParams.ShipTo_State) + "&ShipTo_PostalCode=" + EscapeQueryValue(taxCalculationInputParams?.ShipTo_PostalCode) + "&ShipTo_Country=" + EscapeQueryValue(taxCalculationInputParams?.ShipTo_Country) + "&BillTo_FullName=" + EscapeQueryValue(taxCalculationInputParams?.BillTo_FullName) + "&BillTo_Address=" + EscapeQueryValue(taxCalculationInputParams.BillTo_Address) + "&BillTo_City=" + EscapeQueryValue(taxCalculationInputParams?.BillTo_City)
                  + "&BillTo_State=" + EscapeQueryValue(taxCalculationInputParams?.BillTo_State) + "&BillTo_PostalCode=" + EscapeQueryValue(taxCalculationInputParams?.BillTo_PostalCode) + "&BillTo_Country=" + EscapeQueryValue(taxCalculationInputParams?.BillTo_Country) + "&SKU=" + EscapeQueryValue(taxCalculationInputParams?.SKU));
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    if (taxCalculationResponseModel != null)
                    {
                        return taxCalculationResponseModel;
                    }
                }               
            
            catch (Exception ex)
            {
                ex.LogException();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            // Null here means either an empty response or a logged exception; the caller cannot
            // tell which.
            return null;
        }

        public async Task<TaxCommitResponseModel> CommitTaxAmount(TaxCommitInputParam taxCommitInputParam)
        {

            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
      
                    // InvoiceNumber and PriorTransactionId are the only inputs. Both are encoded,
                    // so a value containing '&' cannot split into an extra parameter.
                    var taxCommitResponseModel = await GetAsync<TaxCommitResponseModel>(Configuration.CommitTaxAmountUrl + "?InvoiceNumber=" + EscapeQueryValue(taxCommitInputParam?.InvoiceNumber)+ "&PriorTransactionId=" + EscapeQueryValue(taxCommitInputParam?.PriorTransactionId));
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    if (taxCommitResponseModel != null)
                    {
                        return taxCommitResponseModel;
                    }
                }
            
            catch (Exception ex)
            {
                ex.LogException();
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            return null;
        }

    }
}
