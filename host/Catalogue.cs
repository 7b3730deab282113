// Prefab content the scripts hold but the first commit does not ship: the shop catalogue of 80 items
// (balls 1-30, rings 31-44, effects 45-80) and four coin packs, with plain prices and unlock conditions.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    internal static class Catalogue
    {
        public const int BallCount = 30;
        public const int FirstRing = 31;
        public const int RingCount = 14;
        public const int FirstEffect = 45;

        /// <summary>
        /// Ball or ring id: a price from 20 to 60 and an unlock condition that steps through the
        /// achievement types, tier 0 first, then tiers 1 and 2.
        /// </summary>
        public static ItemDetail Skin(int id, int index)
        {
            int types = Enum.GetValues(typeof(UnlockType)).Length;
            UnlockType type = (UnlockType)(index % types);
            return new ItemDetail
            {
                id = id,
                price = 20 + 10 * (index % 5),
                unlockType = type,
                unlockLevel = (index / types) % 3,
                unlockCondition = "Unlock_" + type,
                skins = new[] { Scene.Blank<Sprite>("skin_" + id) },
                particles = new Particle[0]
            };
        }

        /// <summary>Effect id 45 + 6 x type + colour, 45 being Acid Green.</summary>
        public static int EffectPrice(int typeIndex) { return 30 + 10 * typeIndex; }

        public static SellDetail[] Packs()
        {
            return new[]
            {
                new SellDetail { id = "coin_pack_1", price = 0.99f, coin = 100 },
                new SellDetail { id = "coin_pack_2", price = 1.99f, coin = 250 },
                new SellDetail { id = "coin_pack_3", price = 4.99f, coin = 700 },
                new SellDetail { id = "coin_pack_4", price = 9.99f, coin = 1500 }
            };
        }

        public static void Fill(ItemManager items)
        {
            List<ItemDetail> balls = new List<ItemDetail>();
            for (int i = 0; i < BallCount; i++)
            {
                balls.Add(Skin(i + 1, i));
            }
            List<ItemDetail> rings = new List<ItemDetail>();
            for (int i = 0; i < RingCount; i++)
            {
                rings.Add(Skin(FirstRing + i, BallCount + i));
            }
            List<ItemDetail> effects = new List<ItemDetail>();
            for (int i = 0; i < 36; i++)
            {
                effects.Add(new ItemDetail { id = FirstEffect + i, price = EffectPrice(i / 6), unlockCondition = string.Empty, skins = new Sprite[0], particles = new Particle[0] });
            }
            items.BallDetails = balls.ToArray();
            items.RingDetails = rings.ToArray();
            items.EffectDetails = effects.ToArray();
            items.SellDetails = Packs();
        }
    }
}
