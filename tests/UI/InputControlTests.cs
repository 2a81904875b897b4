/*
 * Checks the app's date, time and date-time pickers and its list view directly, without a running
 * app. The pickers report no value, so GetValue returns null and a required picker fails Validate,
 * until a value is set. The list view shows its empty view only while its bound collection has no
 * items.
 */
using System;
using System.Collections.ObjectModel;
using BraraTor.UI.Controls;
using Xamarin.Forms;
using Xunit;

namespace BraraTor.Tests.UI
{
    /// <summary>
    /// Rules of the form inputs that validation and submission read.
    /// </summary>
    public class InputControlTests
    {
        public InputControlTests()
        {
            // xUnit makes a new class instance for each test, so Forms is initialized before any
            // control in a test is built.
            Forms.Init(new Android.App.Application(), null);
        }

        [Fact]
        public void DateAndTimeInputsHoldNoValueUntilOneIsPicked()
        {
            var date = new MiracleDatePicker { IsRequired = true };
            Assert.True(date.Date.IsMinDate());
            Assert.Null(date.GetValue());
            Assert.False(date.Validate());

            ((DatePicker)date).Date = new DateTime(2024, 5, 1);
            Assert.Equal(new DateTime(2024, 5, 1), date.GetValue());
            Assert.True(date.Validate());
            // Clearing the value puts the date back to the minimum date.
            date.SetValue(null);
            Assert.True(date.Date.IsMinDate());

            var time = new MiracleTimePicker();
            Assert.Null(time.GetValue());
            ((TimePicker)time).Time = new TimeSpan(10, 30, 0);
            Assert.Equal(new TimeSpan(10, 30, 0), time.GetValue());

            var dateTime = new MiracleDateTimePicker { IsRequired = true };
            Assert.Null(dateTime.GetValue());
            Assert.False(dateTime.Validate());
            // The value is given as an ISO-format string and read back as a DateTime.
            dateTime.SetValue("2024-05-01T10:30:00");
            var value = (DateTime)dateTime.GetValue();
            Assert.Equal(new DateTime(2024, 5, 1, 10, 30, 0), value);
            Assert.True(dateTime.Validate());
        }

        [Fact]
        public void AListShowsItsEmptyMessageWhileItHasNoItems()
        {
            var items = new ObservableCollection<string>();
            var list = new MiracleListView { EmptyMessage = "NO DRAFTS FOUND", ItemsSource = items };
            // The empty view is visible as soon as an empty collection is bound.
            Assert.True(list.emptyView.IsVisible);

            // Adding to the bound collection hides the empty view. Clearing it shows the view
            // again, so the list follows collection changes and not just assignment.
            items.Add("draft");
            Assert.False(list.emptyView.IsVisible);
            items.Clear();
            Assert.True(list.emptyView.IsVisible);
        }
    }
}
