/*
 * Keeps the class-time list that views bind to: LoadClassTimes asks ClassTimeManager for all class
 * times and swaps in a fresh ObservableCollection, whose setter raises PropertyChanged so bound
 * views rebind to it.
 */
using PhysicsIxbelia.BusinessLogic.Managers;
using PhysicsIxbelia.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PhysicsIxbelia.ViewModel
{
    /// <summary>
    /// Loads every class time from the database in its constructor, so creating it performs a
    /// database read.
    /// </summary>
    public class ClassTimeViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<ClassTime> classTimes;
        private ClassTime selectedClassTime;

        public ClassTimeViewModel()
        {
            LoadClassTimes();
        }

        public ObservableCollection<ClassTime> ClassTimes
        {
            get => classTimes;
            set
            {
                classTimes = value;
                OnPropertyChanged();
            }
        }

        public ClassTime SelectedClassTime
        {
            get => selectedClassTime;
            set
            {
                // LoadClassTimes leaves this unchanged, so after a reload it can still hold an
                // object from the previous list.
                selectedClassTime = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters call this with no
        /// argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void LoadClassTimes()
        {
            ClassTimeManager classTimeManager = new ClassTimeManager();
            List<ClassTime> classTimeList = classTimeManager.GetAllClassTimes();

            // Assigning through the property, rather than to the field, is what raises the
            // notification for the new collection.
            ClassTimes = new ObservableCollection<ClassTime>(classTimeList);
        }
    }
}
