/*
 * Posts a property, lists its postings by listing and property ID, and unposts it through
 * MasterParams.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IPropertyPosting
    {
        Task<List<PropertyPostingRequest>> GetPostedProperty(string listingId, string propertyId, bool isShowLoader = true);
        Task<string> PostProperty(PropertyPostingRequest propertyPostingRequest);
        Task<string> UnPostProperty(MasterParams masterParamsRequest);
    }
}
