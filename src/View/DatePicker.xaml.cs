/*
 * Code-behind for a date picker control that fills its text from a calendar selection.
 */
using System.Windows;
using System.Windows.Controls;

namespace BackupTool.View
{
    public partial class DatePicker : UserControl
    {
        public DatePicker()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A picked date becomes short-date text in the current culture, while a cleared selection
        /// leaves the text as it is. Both paths close the drop-down and give focus back to the
        /// picker.
        /// </summary>
        private void MonthlyCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Cal.SelectedDate.HasValue)
            {
                datepick1.Text = Cal.SelectedDate.Value.Date.ToShortDateString();
                datepick1.IsDropDownOpen = false;
                datepick1.Focus();
            }
            else
            {
                datepick1.IsDropDownOpen = false;
                datepick1.Focus();
            }
        }


    }
}
