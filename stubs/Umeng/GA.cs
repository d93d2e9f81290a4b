// Stand-in for the Umeng game analytics SDK: GA, writes each level, purchase, use and bonus event to the log.
using UnityEngine;

namespace Umeng
{
    public class GA : Analytics
    {
        public enum BonusSource
        {
            Source2,
            Source3,
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("[Umeng] FinishLevel " + level);
        }

        public static void FailLevel(string level)
        {
            Debug.Log("[Umeng] FailLevel " + level);
        }

        public static void Buy(string item, int amount, double price)
        {
            Debug.Log(string.Format("[Umeng] Buy {0} x{1} price {2}", item, amount, price));
        }

        public static void Use(string item, int amount, double price)
        {
            Debug.Log(string.Format("[Umeng] Use {0} x{1} price {2}", item, amount, price));
        }

        public static void Bonus(double coin, BonusSource source)
        {
            Debug.Log(string.Format("[Umeng] Bonus coin {0} from {1}", coin, source));
        }

        public static void Bonus(string item, int amount, double price, BonusSource source)
        {
            Debug.Log(string.Format("[Umeng] Bonus {0} x{1} price {2} from {3}", item, amount, price, source));
        }
    }
}
