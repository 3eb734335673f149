/*
 * Bindable view model behind a subject list. The constructor fills Subjects from
 * SubjectManager.GetAllSubjectList, and SelectedSubject holds the current pick. Setters raise
 * PropertyChanged under their own property names so bound controls refresh.
 */
using PhysicsIxbelia.BusinessLogic.Managers;
using PhysicsIxbelia.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PhysicsIxbelia.ViewModel
{
    public class SubjectViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<Subject> subjects;
        private Subject selectedSubject;

        public SubjectViewModel()
        {
            LoadSubjects();
        }

        public ObservableCollection<Subject> Subjects
        {
            get => subjects;
            set
            {
                subjects = value;
                OnPropertyChanged();
            }
        }

        public Subject SelectedSubject
        {
            get => selectedSubject;
            set
            {
                selectedSubject = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a setter's bare
        /// OnPropertyChanged() reports "Subjects" or "SelectedSubject".
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void LoadSubjects()
        {
            SubjectManager subjectManager = new SubjectManager();
            List<Subject> subjectList = subjectManager.GetAllSubjectList();
            // Calling this again swaps in a new collection instead of editing the old one;
            // SelectedSubject is left as it was.
            Subjects = new ObservableCollection<Subject>(subjectList);
        }
    }

}
