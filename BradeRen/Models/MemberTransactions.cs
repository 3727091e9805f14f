/*
 * Response shape for a member's transaction history. It is the status envelope, then for each
 * member the profile fields, cards, banners and a list of transactions. Each transaction row gives
 * the POS code, the outlet, the date, the bill amount, the discount and the pax, all as strings.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberTransactions
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberTransactionsReturnObject> ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberTransactionsReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }
        public List<MembershipCard> MemberCards { get; set; }
        public List<TopBanners> TopBannersList { get; set; }
        public List<MemberTransactionsList> Transactions { get; set; }
    }

    public class MemberTransactionsList
    {
        public string POSCode { get; set; }
        public string OutletName { get; set; }
        public string TransactionDate { get; set; }
        /// <summary>
        /// Amounts are strings, so any sum or comparison must parse them first.
        /// </summary>
        public string OutletBillAmount { get; set; }
        public string OutletBillDiscount { get; set; }
        public string OutletPax { get; set; }
    }
}
