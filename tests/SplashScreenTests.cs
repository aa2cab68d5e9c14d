/*
 * Times the splash scene against the clock: the logo image fades in and out, the other logos
 * follow, and the main menu loads at a fixed moment.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SplashScreenTests : GameTest
    {
        [Fact]
        public void LogosFadeInAndOutInTurn()
        {
            EngineHost.LoadScene("Splash");
            var logo = Find<Image>("Melvilia Logo");
            var others = Find<CanvasGroup>("Other Logos");

            // At 0.9 s the logo is still fully transparent. The later alpha checks round to 3
            // decimals.
            EngineHost.Run(0.9f);
            Assert.Equal(0f, logo.color.a);

            EngineHost.Run(0.7f);                       // 1.6 s: faded in
            Assert.Equal(1f, logo.color.a, 3);
            Assert.Equal(0f, others.alpha);

            EngineHost.Run(2.6f);                       // 4.2 s: faded out
            Assert.Equal(0f, logo.color.a, 3);
            Assert.Equal(0f, others.alpha);

            EngineHost.Run(1.5f);                       // 5.7 s: other logos shown
            Assert.Equal(1f, others.alpha, 3);
            Assert.Equal(0f, logo.color.a, 3);
        }

        [Fact]
        public void MainMenuLoadsAtEightAndAHalfSecondsAndNotBefore()
        {
            EngineHost.LoadScene("Splash");

            // The checks at 8.45 s and 8.55 s bracket the switch to Main Menu.
            EngineHost.Run(8.45f);
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);

            EngineHost.Run(0.1f);
            Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        }
    }
}
