/*
 * Drives the contact form of the running site over HTTP and checks the Messages and ContactReasons
 * tables directly through Site.Scalar. Each posting test builds a form with Form and tags it with
 * a subject made unique by a Guid. It then counts rows with that subject through Stored, so rows
 * from earlier runs never change the count. One test edits ContactReasons and restores it in a
 * finally block, because the site keeps the reasons cached between requests.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using HelloWorld.Code.Util;
using Xunit;

namespace HelloWorld.Tests
{
    [Trait("Category", "Database")]
    public class ContactTests
    {
        static Dictionary<string, string> Form(string name, string reason, string subject)
        {
            return new Dictionary<string, string>
            {
                { "Name", name }, { "Email", "ann@example.com" }, { "ContactReasonId", reason },
                { "Subject", subject }, { "Message1", "Hello" }
            };
        }

        /// <summary>
        /// Counts stored messages with exactly this subject: 1 means the post was saved, 0 that
        /// nothing was.
        /// </summary>
        static long Stored(string subject)
        {
            return (long)Site.Scalar("SELECT COUNT(*) FROM Messages WHERE Subject = @subject",
                new SQLiteParameter("@subject", subject));
        }

        [Fact]
        public void TheFormListsTheReasonsSortedByText()
        {
            var page = Site.Text("/Home/ContactUs");

            // IndexOf gives -1 for a missing option, so requiring the placeholder above 0 and each
            // later index above the previous one checks both that the options are present and that
            // they are in alphabetical order; the page text becomes the failure message.
            var placeholder = page.IndexOf(">Select...<");
            var appreciation = page.IndexOf(">Appreciation<");
            var complaint = page.IndexOf(">Complaint<");
            var question = page.IndexOf(">Question<");
            Assert.True(placeholder > 0 && placeholder < appreciation && appreciation < complaint && complaint < question, page);
            Assert.Contains(">E-mail<", page);
        }

        [Fact]
        public void AMessageWithReasonOneIsStored()
        {
            var subject = "Thanks " + Guid.NewGuid();

            var page = Site.Post("/Home/ContactUs", Form("Ann", "1", subject));

            Assert.Contains("Your message was saved successfully. Thank you for your appreciation!", page);
            Assert.Contains("value=\"Ann\"", page);
            Assert.Equal(1L, Stored(subject));
        }

        [Fact]
        public void AMessageWithAnotherReasonIsNotStored()
        {
            var subject = "Complaint " + Guid.NewGuid();

            var page = Site.Post("/Home/ContactUs", Form("Ann", "3", subject));

            Assert.Contains("We are sorry you were disappointed.", page);
            Assert.Equal(0L, Stored(subject));
        }

        [Fact]
        public void AnEmptyFieldGivesTheErrorMessageAndStoresNothing()
        {
            var subject = "Nameless " + Guid.NewGuid();

            var page = Site.Post("/Home/ContactUs", Form("", "1", subject));

            Assert.Contains("An unexpected error occured.", page);
            Assert.Equal(0L, Stored(subject));
        }

        [Fact]
        public void APostTakesTheCachedReasonsAndAGetReloadsThem()
        {
            // A GET first, so the cached reasons are loaded before the insert below.
            Site.Text("/Home/ContactUs");
            Site.Scalar("INSERT INTO ContactReasons (ContactReasonId, ContactReasonText) VALUES (@id, @text)",
                new SQLiteParameter("@id", 99), new SQLiteParameter("@text", "Suggestion"));
            try
            {
                // The POST answer must still lack the new reason, showing it reused the cached
                // list, while the next GET must show it.
                Assert.DoesNotContain(">Suggestion<", Site.Post("/Home/ContactUs", Form("Ann", "2", "Cached")));
                Assert.Contains(">Suggestion<", Site.Text("/Home/ContactUs"));
            }
            finally
            {
                Site.Scalar("DELETE FROM ContactReasons WHERE ContactReasonId = @id", new SQLiteParameter("@id", 99));
                // Reloads the cache after the delete so later tests see the original reasons.
                Site.Text("/Home/ContactUs");
            }
        }
    }

    public class CacheManagerTests
    {
        [Fact]
        public void CachingTimeIsThreeHundredSecondsWhenTheSettingIsMissing()
        {
            Assert.Equal(300, WebConfigSettings.CachingTime);
        }
    }
}
