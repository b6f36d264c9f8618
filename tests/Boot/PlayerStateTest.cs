/*
 * Tests of the player's costumes (tailor) and special offers on a save that skips the comic, each
 * ending with a second s.Start() to check what the save keeps. The costume test shows that a
 * costume's effect counts only while it is worn and adds to the skins' aura. The offer test walks
 * through offers opened by level-ups, their end after a day or once their costume is owned, and
 * the packs that replace them at the top level.
 */
using System;
using Xunit;

public class PlayerStateTest
{
    [Fact]
    public void OnlyTheWornCostumeGivesItsEffectOnTopOfTheFairySkinsAndIsKept()
    {
        using (var s = new BootSession().SkipComic())
        {
            s.Start();
            PlayerTailor tailor = s.Player.Tailor;
            // -2 marks that OnArmorChanged has not fired; -1 means no costume is worn.
            int changed = -2;
            tailor.OnArmorChanged += id => changed = id;

            // Costume 3 is a KitchenSales 0.1: locked it can't be worn, owned it counts only once worn.
            tailor.ChangeArmor(3);
            // Costume 3 was still locked, so the change was refused and nothing is worn.
            Assert.Equal(-1, (int)tailor.EquippedArmor);
            tailor.UnlockArmor(3);
            Assert.Equal(0f, tailor.GetTailorEffect(TailorList.TailorType.KitchenSales));
            tailor.ChangeArmor(3);
            Assert.Equal(3, changed);
            Assert.Equal(0.1f, tailor.GetTailorEffect(TailorList.TailorType.KitchenSales), 4);
            Assert.Equal(0f, tailor.GetTailorEffect(TailorList.TailorType.Attack));

            // With fairy skins unlocked, the aura goes from the costume's 0.1 to 0.2.
            s.Player.Skin.UnlockSkins(3);
            Assert.Equal(0.2f, s.Player.GetEffectAura(TailorList.TailorType.KitchenSales), 4);

            s.Start();
            Assert.Equal(3, (int)s.Player.Tailor.EquippedArmor);
            Assert.True(s.Player.Tailor.HasTailor(3));
            Assert.False(s.Player.Tailor.HasTailor(0));
        }
    }

    [Fact]
    public void LevelOffersEndAfterADayOrWithTheirCostumeOwnedThenMaxPacksTakeTurns()
    {
        using (var s = new BootSession().SkipComic())
        {
            s.Start();
            PlayerSpecialOffer offer = s.Player.Offer;
            PlayerData data = s.Player.PlayerData;
            Assert.Equal(-1, (int)offer.CurrentOfferId);

            data.AddExp(150);
            Assert.Equal(3, (int)offer.CurrentOfferId);
            Assert.False(offer.IsMaxOffer || offer.IsSeen);
            offer.StartOffer();
            offer.SetFlagSeen();
            offer.CheckCurrentOffer();
            Assert.Equal(3, (int)offer.CurrentOfferId);
            // A start time one day and one minute back, in the current culture's format, ends the
            // offer.
            offer.OfferStartTime = DateTime.UtcNow.AddDays(-1).AddMinutes(-1).ToString();
            offer.CheckCurrentOffer();
            Assert.Equal(-1, (int)offer.CurrentOfferId);

            // Level 7's offer gives costume 5.
            data.AddExp(1050 - 150);
            // AddExp adds to the total, so the line above brings it to 1050.
            Assert.Equal(7, (int)offer.CurrentOfferId);
            Assert.False(offer.IsSeen);
            s.Player.Tailor.UnlockArmor(5);
            offer.CheckCostumeOffer();
            Assert.Equal(-1, (int)offer.CurrentOfferId);

            // At the top level no level-up comes any more: the packs take turns, one each start.
            data.AddExp(2250 - 1050);
            Assert.True(offer.IsMaxOffer);
            Assert.Equal(0, (int)offer.CurrentOfferId);
            offer.OfferStartTime = DateTime.UtcNow.AddDays(-2).ToString();
            offer.CheckCurrentOffer();
            Assert.Equal(-1, (int)offer.CurrentOfferId);
            // (Pack 1 gives costume 5, owned, so the tavern's offer viewer ends it at once.)
            s.Start();
            // The restart moved the packs on by one: pack 0 before, pack 1 now.
            Assert.True(s.Player.Offer.IsMaxOffer);
            Assert.Equal(1, (int)s.Player.Offer.LastMaxOfferId);
        }
    }
}
