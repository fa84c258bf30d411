/*
 * Reshapes text typed into a field against a mask in which '#' is a free slot and every other
 * character is a literal that gets inserted automatically. ProcessMask handles a single edit, and
 * uses returnCheck to confirm that the text before the edit already matches the mask's literals.
 */
namespace RenneZo.Mobile
{
    public class EntryMask
    {
        /// <summary>
        /// Applies one edit to entryText. Only growth from text that already fits the mask is
        /// reshaped; deletions, a null oldString, a paste into an empty field and non-fitting text
        /// pass through.
        /// </summary>
        public string ProcessMask(string entryText, string oldString, string newString, string mask)
        {
            string returnString = entryText;
            if (oldString != null)
            {
                if (returnCheck(oldString, mask) && newString.Length > oldString.Length && (oldString.Length > 0 || newString.Length == 1))
                {
                    // Text that would outgrow the mask is rejected by reverting to oldString. For
                    // example, a tenth character against the nine-character mask "(###) ###"
                    // returns the old text.
                    if (mask.Length >= newString.Length)
                    {
                        // r is the index of the last character of the current text, which is
                        // treated as the typed one. That character is removed and appended again
                        // after any literals the mask needs before it.
                        int r = entryText.Length - 1;
                        string myMask = mask.Substring(r, 1);
                        string newStr = "";
                        if (oldString.Length > 0)
                        {
                            newStr = newString.Substring(newString.Length - 1);
                        }
                        else {
                            newStr = newString;
                        }
                        if (returnString.Length > 1)
                        {
                            returnString = returnString.Remove(returnString.Length - 1, 1);
                        }
                        else {
                            returnString = "";
                        }                        
                        if (myMask == "#")
                        {                            
                            returnString += newStr;
                        }
                        else
                        {
                            // Copies the mask's literals from position r up to the next '#', then
                            // adds the typed character. With mask "(###) ###", old "(123" and new
                            // "(1234", r is 4, so ") " is added and the result is "(123) 4". From
                            // empty text, typing "1" gives "(1".
                            string specialStrings = mask.Substring(r);
                            for (int i = 0; i < specialStrings.Length; i++)
                            {
                                char c = specialStrings[i];
                                if (c == '#')
                                {
                                    returnString += newStr;
                                    break;
                                }
                                else
                                {
                                    returnString += c.ToString();
                              
                                }
                            }
                        }
                    } else {
                        returnString = oldString;
                    }
                }
            }

            return returnString;
        }

        /// <summary>
        /// Returns true when oldValue is no longer than the mask and matches every literal in the
        /// mask prefix of the same length. '#' positions accept any character, so an empty oldValue
        /// always passes.
        /// </summary>
        bool returnCheck(string oldValue, string mask)
        {
            int i = 0;
            if (mask.Length < oldValue.Length)
            {
                return false;
            }
            else {
                string subMask = mask.Substring(0, oldValue.Length);
                foreach (char c in subMask)
                {
                    if (c.ToString() != "#" && c.ToString() != oldValue.Substring(i, 1))
                    {
                        return false;
                    }
                    i++;
                }
            }
            return true;
        }
    }
}
