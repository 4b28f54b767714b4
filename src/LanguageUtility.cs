using System.ComponentModel;
using System.Windows.Forms;

namespace ObteDex
{
    public static class LanguageUtility
    {
        /// <summary>
        /// A string of the owner form's own resources (its .resx).
        /// </summary>
        public static string GetResourceMessageValue(Control pOwner, string pKey)
        {
            return new ComponentResourceManager(pOwner.GetType()).GetString(pKey);
        }
    }
}
