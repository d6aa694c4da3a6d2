using System;
using System.Globalization;

namespace WildCards
{
    /// <summary>
    /// A card the player owns. Two cards are equal when type, mode and rarity match; uses are
    /// ignored. For an avatar drawn from a chest, uses holds the avatar id.
    /// </summary>
    [Serializable]
    public class UserWildCard
    {
        public eCardType type;
        public eCardMode mode;
        public eRarity rarity;
        public int uses;

        public UserWildCard()
        {
        }

        public UserWildCard(eCardType type, eCardMode mode, eRarity rarity, int uses)
        {
            this.type = type;
            this.mode = mode;
            this.rarity = rarity;
            this.uses = uses;
        }

        /// <summary>
        /// Rebuilds a card with one use from its hash code.
        /// </summary>
        public UserWildCard(int hash) : this((eCardType)(hash / 10000), (eCardMode)(hash / 100 % 100), (eRarity)(hash % 100), 1)
        {
        }

        /// <summary>
        /// Rebuilds a card with one use from its hash code as text, as the multiplayer settings
        /// carry it.
        /// </summary>
        public UserWildCard(string hash) : this(int.Parse(hash, CultureInfo.InvariantCulture))
        {
        }

        /// <summary>
        /// Type, mode and rarity packed in decimal digits (TTMMRR), so that the card can be rebuilt
        /// from it.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)type * 10000 + (int)mode * 100 + (int)rarity;
        }

        public override bool Equals(object obj)
        {
            UserWildCard other = obj as UserWildCard;
            return !ReferenceEquals(other, null) && other.type == type && other.mode == mode && other.rarity == rarity;
        }

        public static bool operator ==(UserWildCard a, UserWildCard b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(UserWildCard a, UserWildCard b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return type + " " + mode + " " + rarity + " x" + uses;
        }
    }
}
