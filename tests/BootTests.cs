/*
 * Checks that a plain boot loads every master table with its row count. It also checks that boot
 * starts a new profile with FirstActive unset, sets the current date, and creates the sound,
 * transition, guard, header, tutorial, ad and splash objects. Last, AppMain.StringToVecto3 must
 * read dot decimals under a comma culture.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Cymemex.Framework;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootLoadsTablesNewProfileAndSystemObjects()
    {
        using (var w = new GameWorld().Boot())
        {
            var app = Core.I.App;
            // Row counts of the table data, so a table gaining or losing rows changes these
            // numbers.
            Assert.Equal(21, app.SoundDb.count);
            Assert.Equal(10, app.ItemDataDb.count);
            Assert.Equal(12, app.CharacterDb.count);
            Assert.Equal(36, app.WordMessageDb.count);
            Assert.Equal(24, app.AlbumDb.count);
            Assert.Equal(18, app.AreaDb.count);
            Assert.Equal(61, app.EventDb.count);
            Assert.Equal(4, app.HowToPlayDb.count);
            Assert.Equal(22, app.TutorialDb.count);
            Assert.Equal(4, app.PayItemDb.count);
            Assert.False(w.User.FirstActive);
            Assert.NotEqual(AppDefine.Date.None, app.nowDate);
            Assert.NotNull(Core.I.Bgm);
            Assert.NotNull(Core.I.Se);
            Assert.NotNull(Core.I.LoopSe);
            Assert.NotNull(Core.I.Transition);
            Assert.NotNull(Core.I.loadingManager);
            Assert.NotNull(TouchGurad.I);
            Assert.NotNull(CommonHeader.I);
            Assert.NotNull(TutorialCtrl.I);
            Assert.NotNull(SoundManager.I);
            Assert.NotNull(AdfurikunManager.I);
            Assert.NotNull(Object.FindObjectOfType<SplashManager>());

            var culture = CultureInfo.CurrentCulture;   // a device writing decimals with a comma reads the table's dots
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // try/finally puts the culture back even when the assertion fails, so later tests run
            // under the original one.
            try { Assert.Equal(new Vector3(-0.5f, 1.5f, 0f), AppMain.StringToVecto3("(-0.5, 1.5, 0.0)")); }
            finally { CultureInfo.CurrentCulture = culture; }
        }
    }
}
