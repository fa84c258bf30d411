/*
 * Kinds of letter: None, BUYER, Offer or PreApproval.
 */
namespace RenneZo.Mobile
{
    public enum LetterType
    {
        None,
        BUYER,
        Offer,
        PreApproval
    }
}
