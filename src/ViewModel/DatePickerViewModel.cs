using System;
using System.Windows;
using BackupTool.Model;

namespace BackupTool.ViewModel
{
    public class DatePickerViewModel : BackupViewModelBase
    {
        //DatagridViewModel取得用
        BackupDomainExtenderViewModel _viewModel;

        public DatePickerViewModel(BackupDomainExtenderViewModel vm)
        {
            _viewModel = vm;
        }

        private bool _isEnabled;
        String _inputDate   = String.Empty;
        DateTime? _date = null ;

        /// <summary>
        /// Setting this directly raises no change notification and does not refresh the grid.
        /// </summary>
        public DateTime? Date
        {
            get { return _date; }
            set
            {
                _date = value;
            }
        }

        /// <summary>
        /// Setting this parses the text, refreshes the view model's dates, and then rewrites the
        /// text in yyyy/MM/dd form. Empty or unreadable text clears the date and the text.
        /// </summary>
        public String DateInput
        {
            get { return _inputDate; }
            set
            {
                _inputDate = value;
                _date = DateTime.TryParse(_inputDate, out DateTime date) ? date : (DateTime?)null;
                //DataGridを更新
                _viewModel.CheckDates();
                // The stored text is normalized after the grid refresh, so "2024-3-5" is read back
                // as "2024/03/05".
                _inputDate = String.Format("{0:yyyy/MM/dd}", _date);
                OnPropertyChanged("DateInput");
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

    }
}
