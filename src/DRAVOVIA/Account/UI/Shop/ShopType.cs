namespace DRAVOVIA.Account.UI.Shop
{
    /// <summary>
    /// Goods types of the shop, the same numbers as GoodItem.GOODTYPE_BG and GOODTYPE_MOVIE.
    /// </summary>
    public static class ShopType
    {
        public const int BackGround = 1;
        public const int StartMovie = 2;
    }
}
