/*
 * Bindable view model behind a teacher list. The constructor fills Teachers from
 * TeacherManager.GetAllTeacherList, and SelectedTeacher holds the current pick. Both setters
 * announce their own property name, so bound controls refresh.
 */
using PhysicsIxbelia.BusinessLogic.Managers;
using PhysicsIxbelia.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PhysicsIxbelia.ViewModel
{
    public class TeacherViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<Teacher> teachers;
        private Teacher selectedTeacher;

        public TeacherViewModel()
        {
            LoadTeachers();
        }

        public ObservableCollection<Teacher> Teachers
        {
            get => teachers;
            set
            {
                teachers = value;
                OnPropertyChanged();
            }
        }

        public Teacher SelectedTeacher
        {
            get => selectedTeacher;
            set
            {
                selectedTeacher = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a setter's bare
        /// OnPropertyChanged() reports "Teachers" or "SelectedTeacher".
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void LoadTeachers()
        {
            TeacherManager teacherManager = new TeacherManager();
            List<Teacher> teacherList = teacherManager.GetAllTeacherList();


            // Replacing the collection raises a single Teachers change instead of one per item;
            // SelectedTeacher is left as it was.
            Teachers = new ObservableCollection<Teacher>(teacherList);
        }
    }
}
