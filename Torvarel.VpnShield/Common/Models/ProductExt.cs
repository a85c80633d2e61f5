using System;
using System.Globalization;

namespace Torvarel.VpnShield.Common.Models
{
    /// <summary>
    /// The Product extensions.
    /// </summary>
    public static class ProductExt
    {
        /// <summary>
        /// Gets the display expiration date.
        /// </summary>
        /// <param name="extensible">Target Product.</param>
        /// <returns>The display expiration date.</returns>
        public static string GetDisplayExpirationDate(this Product extensible)
        {
            // The month name follows the current culture. For example, 5 March 2025 shows as "5
            // MMM 2025" with the culture's month abbreviation.
            return extensible.ExpirationDate.ToString("d MMM yyyy");
        }

        /// <summary>
        /// Gets the days left.
        /// </summary>
        /// <param name="extensible">Target Product.</param>
        /// <returns>The days left.</returns>
        public static double GetDaysLeft(this Product extensible)
        {
            double daysLeft = 0.0;
            // An unset date (MinValue) or a past date gives 0. The result is never negative, and
            // callers treat 0 as expired.
            if ((extensible.ExpirationDate != DateTime.MinValue) && (extensible.ExpirationDate > DateTime.UtcNow))
            {
                // The date is compared with UtcNow, so ExpirationDate is taken as a UTC time. The
                // result is fractional, for example 2.75 days.
                daysLeft = (extensible.ExpirationDate - DateTime.UtcNow).TotalDays;
            }

            return daysLeft;
        }

        /// <summary>
        /// Gets the display days left.
        /// </summary>
        /// <param name="extensible">Target Product.</param>
        /// <returns>The display days left.</returns>
        public static string GetDisplayDaysLeft(this Product extensible)
        {
            double daysLeft = extensible.GetDaysLeft();

            // A whole day or more is truncated, so 2.75 shows as "2".
            if (daysLeft >= 1.0)
            {
                return ((int)daysLeft).ToString();
            }
            else
            {
                // Under one day, the remaining span is added to midnight and shown as a clock
                // value. For example, 0.5 days shows as "12:00", meaning hours and minutes left.
                DateTime dateTime = DateTime.Today;
                dateTime = dateTime.Add(TimeSpan.FromDays(daysLeft));

                return dateTime.ToString("HH:mm");
            }
        }

        /// <summary>
        /// Gets the display subscribed until form.
        /// </summary>
        /// <param name="extensible">Target Product.</param>
        /// <returns>The display subscribed until form.</returns>
        public static string GetSubscribedUntilFormLabel(this Product extensible)
        {
            double daysLeft = extensible.GetDaysLeft();
            // Zero covers both an expired product and one with no expiration date set.
            if (daysLeft <= 0.0)
            {
                // product expired
                return Strings.SubscriptionExpiredMessage;
            }

            // The expiration date and the days-left text are nested into one template, for example
            // "5 Mar 2025" with "2" days left.
            return string.Format(CultureInfo.InvariantCulture, Strings.SubscriptionValidTpl, extensible.GetDisplayExpirationDate(), string.Format(CultureInfo.InvariantCulture, Strings.DaysLeftTpl, extensible.GetDisplayDaysLeft()));
        }

        /// <summary>
        /// Gets the display subscribed until menu.
        /// </summary>
        /// <param name="extensible">Target Product.</param>
        /// <returns>The display subscribed until menu.</returns>
        public static string GetSubscribedUntilMenuLabel(this Product extensible)
        {
            double daysLeft = extensible.GetDaysLeft();
            if (daysLeft <= 0.0)
            {
                // product expired
                return Strings.SubscriptionExpiredMessage;
            }

            // Same as the form label, but it uses the menu template.
            return string.Format(CultureInfo.InvariantCulture, Strings.SubscribedUntilMenuTpl, extensible.GetDisplayExpirationDate(), string.Format(Strings.DaysLeftTpl, extensible.GetDisplayDaysLeft()));
        }
    }
}
