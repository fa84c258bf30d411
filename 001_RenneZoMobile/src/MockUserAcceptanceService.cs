/*
 * Answers the e-sign acceptance interface with fixed results: saving a contract and checking for
 * an accepted one both report true without doing any work.
 */
using System;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockUserAcceptanceService : BaseService, IUserAcceptanceService
    {
        #region Save E-Sign Content
        /// <summary>
        /// Description: Save user accepted esign contract
        /// </summary>
        /// <param name="userAcceptanceRequest"></param>
        /// <returns></returns>
        public async Task<bool> SaveESignContract(UserAcceptanceRequest userAcceptanceRequest)
        {
            // The try body only returns true, so every call yields true. The catch would log
            // through LogException and fall through to false.
            try
            {

                return true;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return false;
        }
        #endregion

        #region User Accepted Content
        public async Task<bool> GetESignContract(string userId, string propertyId, string documentId)
        {
            // Like SaveESignContract, this reports true for any user, property and document ids.
            try
            {
               

                return true;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return false;
        }
        #endregion
    }
}
