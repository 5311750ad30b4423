/*
 * Checks that every string resource key has non-empty Czech and English text, and that switching
 * Strings.Culture changes the looked-up text.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using OutlookAddInCalsafen.Properties;
using Xunit;

namespace OutlookAddInCalsafen.Tests
{
    public class StringsTests
    {
        [Fact]
        public void EveryKeyHasCzechAndEnglishText()
        {
            // The generated properties are static and non-public, and only the string-typed ones
            // count, so 51 must change when keys are added.
            var props = typeof(Strings).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(string)).ToList();
            Assert.Equal(51, props.Count);
            // The finally block resets Culture to null, so later lookups fall back to the thread's
            // UI culture.
            try
            {
                foreach (var culture in new[] { "cs-CZ", "en" })
                {
                    Strings.Culture = new CultureInfo(culture);
                    foreach (var p in props)
                        Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), culture + ": " + p.Name);
                }
                // Culture is still "en" from the loop's last pass.
                Assert.Equal("Done.", Strings.msgDone);
                Strings.Culture = new CultureInfo("cs-CZ");
                Assert.Equal("Hotovo.", Strings.msgDone);
            }
            finally { Strings.Culture = null; }
        }
    }
}
