/*
 * Holds three fixed tariffs and hands one out by TYPE. Each tariff has a list of case types and a
 * cost table indexed as [case type, tier, field]. Field 0 is the tier's length in days and field 1
 * its daily rate per case. Each tariff also has a tier count, which Calculator.Calc uses as its
 * loop bound.
 */
namespace Calculator
{
    public class Formula
    {

        public enum TYPE { Normal = 1, MAERSK, MSC };

         private static CaseType[] NCaseTypes = new CaseType[] 
         { 
                new CaseType ("1-干货箱20'", 0), 
                new CaseType ("2-干货箱40'", 1), 
                new CaseType ("3-超高箱40'", 2), 
                new CaseType ("4-开顶/框架箱20'", 3), 
                new CaseType ("5-开顶/框架箱40'", 4), 
                new CaseType ("6-冷藏/罐箱等特殊用途箱20'", 5), 
                new CaseType ("7-冷藏/罐箱等特殊用途箱40'", 6) 
         };

        /// <summary>
        /// The last tier's day field is -1. Calc never reads it, since the final tier takes every
        /// remaining day.
        /// </summary>
        private static int[, ,] NCaseCost = new int[7, 4, 2] 
        {
            {{10, 0}, {10, 5}, {20, 10}, {-1, 20}}, 
            {{10, 0}, {10, 10}, {20, 20}, {-1, 40}},
            {{7, 0}, {8, 14}, {25, 25}, {-1, 50}}, 
            {{7, 0}, {8, 8}, {25, 15}, {-1, 30}},
            {{7, 0}, {8, 16}, {25, 30}, {-1, 60}},
            {{4, 0}, {6, 20}, {10, 35}, {-1, 70}},
            {{4, 0}, {6, 40}, {10, 70}, {-1, 140}}
        };

        /// <summary>
        /// Must equal the tier dimension of NCaseCost. A smaller value would leave later tiers
        /// unused, and a larger one would index past the array.
        /// </summary>
        private static int NCosts = 4;

         private static CaseType[] MCaseTypes = new CaseType[] 
         { 
                new CaseType ("1-干货柜20'", 0), 
                new CaseType ("2-干货柜40'", 1), 
                new CaseType ("3-超高柜40'", 2), 
                new CaseType ("4-超高柜45'", 3), 
                new CaseType ("5-开顶/平板柜20'", 4), 
                new CaseType ("6-开顶/平板柜40'", 5), 
                new CaseType ("7-冷藏/其他特殊柜20'", 6), 
                new CaseType ("8-冷藏/罐箱等特殊用途箱40'", 7) 
         };

        /// <summary>
        /// In rows 0 to 5 the first two tiers both charge 0, so max(fDuration, 4) + 3 days are
        /// free. Rows 6 and 7 begin charging from the second tier.
        /// </summary>
        private static int[, ,] MCaseCost = new int[8, 7, 2] 
        { 
            {{4, 0}, {3, 0}, {3, 45}, {5, 45}, {5, 135}, {10, 135}, {-1, 270}}, 
            {{4, 0}, {3, 0}, {3, 90}, {5, 90}, {5, 270}, {10, 270}, {-1, 540}}, 
            {{4, 0}, {3, 0}, {3, 120}, {3, 120}, {5, 360}, {10, 360}, {-1, 720}}, 
            {{4, 0}, {3, 0}, {3, 120}, {3, 120}, {5, 360}, {10, 360}, {-1, 720}},
            {{4, 0}, {3, 0}, {3, 70}, {3, 70}, {5, 140}, {10, 140}, {-1, 280}},
            {{4, 0}, {3, 0}, {3, 140}, {3, 140}, {5, 280}, {10, 280}, {-1, 560}},
            {{4, 0}, {3, 170}, {3, 170}, {3, 300}, {5, 300}, {10, 600}, {-1, 600}},
            {{4, 0}, {3, 340}, {3, 340}, {3, 600}, {5, 600}, {10, 1200}, {-1, 1200}}
        };

        private static int MCosts = 7;

         private static CaseType[] SCaseTypes = new CaseType[] 
         { 
                new CaseType ("1-干货箱20'", 0), 
                new CaseType ("2-干货箱40'", 1), 
                new CaseType ("3-超高箱40'", 2), 
                new CaseType ("4-开顶/框架箱/罐箱等特殊用途箱20'", 3), 
                new CaseType ("5-开顶/框架箱/罐箱等特殊用途箱40'", 4), 
                new CaseType ("6-冷藏箱20'", 5), 
                new CaseType ("7-冷藏箱40'", 6), 
                new CaseType ("8-超高冷藏箱40'", 7) 
         };

        /// <summary>
        /// Example for MSC type 5 with fDuration 0 and 20 days: tier 0 takes 4 free days. Tier 1
        /// takes 10 days at 50, giving 500. The last tier takes the remaining 6 days at 75, giving
        /// 450. The total is 950 per case.
        /// </summary>
        private static int[, ,] SCaseCost = new int[8, 3, 2]
        {
            {{10, 0}, {20, 8}, {-1, 20}}, 
            {{10, 0}, {20, 16}, {-1, 40}},
            {{10, 0}, {20, 25}, {-1, 50}},
            {{7, 0}, {20, 15}, {-1, 30}},
            {{7, 0}, {20, 25}, {-1, 50}},
            {{4, 0}, {10, 50}, {-1, 75}},
            {{4, 0}, {10, 75}, {-1, 150}},
            {{4, 0}, {10, 75}, {-1, 150}}
        };

        private static int SCosts = 3;

        /// <summary>
        /// The default branch serves Normal and any value outside the enum, including
        /// default(TYPE), which is 0 because Normal starts at 1.
        /// </summary>
        public static void GetFormulas(Formula.TYPE type, out CaseType[] types, out int[,,] cost, out int costs)
        {
            switch(type)
            {
                case Formula.TYPE.MAERSK:
                    {
                        types = MCaseTypes;
                        cost = MCaseCost;
                        costs = MCosts;
                        return;
                    }
                case Formula.TYPE.MSC:
                    {
                        types = SCaseTypes;
                        cost = SCaseCost;
                        costs = SCosts;
                        return;
                    }
                default:
                    {
                        types = NCaseTypes;
                        cost = NCaseCost;
                        costs = NCosts;
                        return;
                    }
            }
        }
    }
}
