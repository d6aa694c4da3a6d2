/*
 * Tracks the player's betting money. Coin balances live in the store under the configured currency
 * ids, while the current pot stays in a static field between a bet and its result. BetMoney must
 * run first to set the pot. After that, one of WinBetMoney, LoseBetMoney or TakeBackPlayersBet
 * pays out part of the pot and resets it to zero.
 */
namespace ZENVINIA
{
    public static class BettingCoinsManager
    {
        /// <summary>
        /// Starts true, so the first bet after load is not charged; BetMoney clears it.
        /// </summary>
        private static bool isBetFree = true;
        private static int stakedMoney;

        public static int coins
        {
            get
            {
                return Core.Store.GetCurrencyCount(BettingManager.bettingConfig.bettingCurrency);
            }

            private set
            {
                Core.Store.SetCurrencyCount(BettingManager.bettingConfig.bettingCurrency, value);
            }
        }

        public static int secondaryCoins
        {
            get
            {
                return Core.Store.GetCurrencyCount(BettingManager.bettingConfig.bettingSecondaryCurrency);
            }

            private set
            {
                Core.Store.SetCurrencyCount(BettingManager.bettingConfig.bettingSecondaryCurrency, value);
            }
        }

        public static string coinsName
        {
            get
            {
                return Core.Store.GetCurrency(BettingManager.bettingConfig.bettingCurrency).CurrencyNameLocaleKey;
            }
        }

        public static string secondaryCoinsName
        {
            get
            {
                return Core.Store.GetCurrency(BettingManager.bettingConfig.bettingSecondaryCurrency).CurrencyNameLocaleKey;
            }
        }

        public static void AddCoins(int amount)
        {
            coins += amount;
        }

        public static void TakeCoins(int amount)
        {
            coins -= amount;
        }

        public static void BetMoney(int amount, float tax)
        {
            if (!isBetFree)
            {
                coins -= amount;
            }
            else
            {
                isBetFree = false;
            }

            // The pot is twice the taxed stake. Example: amount 100 and tax 0.1 give 2 * 90 = 180,
            // even when no coins were taken for a free bet.
            stakedMoney = 2 * (int)(amount * (1 - tax));
        }

        public static void AddSecondaryCoins(int amount)
        {
            secondaryCoins += amount;
        }

        public static void MakeFreeBet()
        {
            isBetFree = true;
        }

        public static void CancelFreeBet()
        {
            isBetFree = false;
        }

        public static void WinBetMoney()
        {
            // The boost multiplies the whole pot before payout. With pot 180 and boost 1.5 the
            // player gets 270, and that amount also counts as winnings and league points.
            stakedMoney = (int)(BettingBoosts.currencyBoost * stakedMoney);
            coins += stakedMoney;
            BettingStatistics.stats.totalWinnings += stakedMoney;
            if (BettingManager.bettingConfig.isLevellingEnabled)
            {
                Client.Instance.AddLeaguePointsRequest(stakedMoney, Betting.opponentData.id);
            }

            if (Betting.CoinsWon != null)
            {
                Betting.CoinsWon(stakedMoney);
            }

            stakedMoney = 0;
        }

        public static void LoseBetMoney()
        {
            // Returns half the pot scaled by the safety boost. Pot 180 and boost 0.5 give 45, and
            // boost 0 returns nothing.
            var winAmount = (int)(BettingBoosts.betSafetyBoost * stakedMoney * .5f);
            coins += winAmount;

            if (Betting.CoinsReturnedByBetSafetyBoost != null)
            {
                Betting.CoinsReturnedByBetSafetyBoost(winAmount);
            }

            stakedMoney = 0;
        }

        public static void TakeBackPlayersBet()
        {
            // Refunds half the pot, which is the taxed stake: a pot of 180 returns 90.
            coins += stakedMoney / 2;
            stakedMoney = 0;
        }

        public static bool IsBetFree()
        {
            return isBetFree;
        }
    }
}
