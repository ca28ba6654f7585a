using System.Collections.Generic;

namespace Assets.UILogic.PromoCode
{
    public static class PromoCodes
    {
        /// <summary>
        /// Maps each promo code to the number of platinum chests it grants. Lookups are exact,
        /// case-sensitive key matches.
        /// </summary>
        public static Dictionary<string, int> CodesDictionary = new Dictionary<string, int>
        {
            { "F0rums55", 2},
            { "Y0u1ube66", 2},
            { "W15A478DD", 1},
            { "Tw1tter56", 1}
        };
    }
}
