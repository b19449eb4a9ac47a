/*
 * Fills one history row: the date label takes createdTime and the content label takes content,
 * prefixed with a category word for types 1 to 5, where 5 is Purchase. Any other type gets no
 * prefix.
 */
using UnityEngine;
using static GBEntities;

namespace DRAVOVIA.Main.UI.CoinShop
{
    public class PaymentItem : MonoBehaviour
    {
        public UILabel _Date;
        public UILabel _Content;

        public void Init(PaymentEntity payment)
        {
            _Date.text = payment.createdTime;
            var txt = string.Empty;
            switch (payment.type)
            {
                case 1:
                    txt = "Background    ";
                    break;
                case 2:
                    txt = "Award    ";
                    break;
                case 3:
                    txt = "Theme    ";
                    break;
                case 4:
                    txt = "Game    ";
                    break;
                case 5:
                    txt = "Purchase    ";
                    break;
                default:
                    break;
            }
            _Content.text = txt + payment.content;
        }
    }
}
