namespace RenneZo.Models
{
    /// <summary>
    /// None (-1, also the stored default) means no role is chosen. NONE is the same value as
    /// SELLER: the code checks NONE where the seller's data is meant, and (int)role == 0 for the
    /// seller. Names are what the backend gets through ToString().
    /// </summary>
    public enum Roles
    {
        None = -1,
        SELLER = 0,
        NONE = SELLER,
        BUYER,
        AGENT,
        VENDOR,
        MLM,
        HOMEOWNER,
        PROFESSIONAL,
        NEIGHBOR,
        INSIGHT,
        LOCKSMITH,
        PUBLIC
    }
}
