/*
 * View model for the schedule grid. It loads schedules and each lookup list through their managers
 * and keeps FilteredSchedules as the subset of Schedules that passes nine text filters. The
 * Schedules setter and every filter setter rerun ApplyFilter, which rebuilds FilteredSchedules
 * from scratch, while Schedules keeps every loaded entry. The lookup collections and Selected
 * properties are only stored and announced; no code here reads them back. Because every filter is
 * still null when the constructor assigns Schedules, that assignment fills FilteredSchedules with
 * all entries.
 */
using System.Collections.ObjectModel;
using PhysicsIxbelia.Data;
using System.Collections.Generic;
using PhysicsIxbelia.BusinessLogic.Managers;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PhysicsIxbelia.BusinessLogic.Converter;
using System.Linq;

namespace PhysicsIxbelia.ViewModel
{
    public class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Every loaded entry; ApplyFilter reads from it and never changes it.
        /// </summary>
        private ObservableCollection<Schedule> _schedules;
        private ObservableCollection<Teacher> _teachers;
        private ObservableCollection<ClassTime> _classTimes;
        private ObservableCollection<Subject> _subject;
        private ObservableCollection<Group> _group;
        private ObservableCollection<Pavilion> _pavilion;
        /// <summary>
        /// Current picks from the lookup lists; they are stored and announced only, and nothing in
        /// this class uses them.
        /// </summary>
        private Teacher _selectedTeacher;
        private ClassTime _selectedClassTime;
        private Subject _selectedSubject;
        private Group _selectedGroup;
        private Pavilion _selectedPavilion;

        /// <summary>
        /// Replaced as a whole on each ApplyFilter call.
        /// </summary>
        private ObservableCollection<Schedule> _filteredSchedules;
        /// <summary>
        /// Filter texts: a null or empty value leaves that column unfiltered.
        /// </summary>
        private string _idFilter;
        private string _teacherFilter;
        private string _subjectNameFilter;
        private string _subjectTypeFilter;
        private string _groupFilter;
        private string _timeFilter;
        private string _dayFilter;
        private string _parityFilter;
        private string _pavilionFilter;

        /// <summary>
        /// LoadSchedule runs first because its Schedules assignment triggers ApplyFilter, which
        /// reads Schedules; the other loads do not depend on it.
        /// </summary>
        public MainViewModel()
        {
            LoadSchedule();
            LoadClassTimes();
            LoadGroup();
            LoadPavilion();
            LoadSubject();
            LoadTeachers();
        }

        public ObservableCollection<Schedule> Schedules
        {
            get => _schedules;
            set
            {
                _schedules = value;
                OnPropertyChanged();
                // ApplyFilter runs after the field is set, so it filters the new list with the
                // current filter texts.
                ApplyFilter();
            }
        }

        /// <summary>
        /// The lookup lists are replaced whole by their Load methods; their setters only store and
        /// notify, and none of them touches the filter.
        /// </summary>
        public ObservableCollection<ClassTime> ClassTimes
        {
            get => _classTimes;
            set
            {
                _classTimes = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<Group> Group
        {
            get => _group;
            set
            {
                _group = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<Pavilion> Pavilion
        {
            get => _pavilion;
            set
            {
                _pavilion = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<Subject> Subject
        {
            get => _subject;
            set
            {
                _subject = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<Teacher> Teachers
        {
            get => _teachers;
            set
            {
                _teachers = value;
                OnPropertyChanged();
            }
        }



        /// <summary>
        /// The selection setters store and notify only; changing a selection does not refilter the
        /// schedules.
        /// </summary>
        public ClassTime SelectedClassTime
        {
            get => _selectedClassTime;
            set
            {
                _selectedClassTime = value;
                OnPropertyChanged();
            }
        }

        public Group SelectedGroup
        {
            get => _selectedGroup;
            set
            {
                _selectedGroup = value;
                OnPropertyChanged();
            }
        }

        public Pavilion SelectedPavilion
        {
            get => _selectedPavilion;
            set
            {
                _selectedPavilion = value;
                OnPropertyChanged();
            }
        }

        public Subject SelectedSubject
        {
            get => _selectedSubject;
            set
            {
                _selectedSubject = value;
                OnPropertyChanged();
            }
        }
        public Teacher SelectedTeacher
        {
            get => _selectedTeacher;
            set
            {
                _selectedTeacher = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set only by ApplyFilter, so each refilter hands the view a new collection instead of
        /// adding or removing rows one by one.
        /// </summary>
        public ObservableCollection<Schedule> FilteredSchedules
        {
            get => _filteredSchedules;
            set
            {
                _filteredSchedules = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every filter setter works in the same order (store, notify, then ApplyFilter), so each
        /// assignment recomputes the whole filtered list over all schedules.
        /// </summary>
        public string IdFilter
        {
            get => _idFilter;
            set
            {
                _idFilter = value;
                OnPropertyChanged();
                ApplyFilter();
            }
        }

        public string TeacherFilter
        {
            get => _teacherFilter;
            set
            {
                _teacherFilter = value;
                OnPropertyChanged();
                ApplyFilter();
            }
        }

        public string SubjectNameFilter
        {
            get => _subjectNameFilter;
            set
            {
                _subjectNameFilter = value;
                OnPropertyChanged();
                ApplyFilter();
            }
        }

        public string SubjectTypeFilter
        {
            get => _subjectTypeFilter;
            set
            {
                _subjectTypeFilter = value;
                OnPropertyChanged();
                ApplyFilter();
            }
        }

        public string GroupFilter
        {
            get => _groupFilter;
            set
            {
                _groupFilter = value;
                OnPropertyChanged();
                ApplyFilter();
            }
        }

        public string TimeFilter
        {
            get => _timeFilter;
            set
            {
                _timeFilter = value;
                OnPropertyChanged();
                ApplyFilter();
            }
        }

        public string DayFilter
        {
            get => _dayFilter;
            set
            {
                _dayFilter = value;
                OnPropertyChanged();
                ApplyFilter();
            }
        }

        public string ParityFilter
        {
            get => _parityFilter;
            set
            {
                _parityFilter = value;
                OnPropertyChanged();
                ApplyFilter();
            }
        }

        public string PavilionFilter
        {
            get => _pavilionFilter;
            set
            {
                _pavilionFilter = value;
                OnPropertyChanged();
                ApplyFilter();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so setters call this with no
        /// argument and the event carries, for example, "IdFilter".
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Uses a fresh manager per call. Assigning Schedules also refilters, so a later call
        /// reloads the data and keeps the current filters applied.
        /// </summary>
        public void LoadSchedule()
        {
            ScheduleManager scheduleManager = new ScheduleManager();
            List<Schedule> scheduleList = scheduleManager.GetAllScheduleList();

            Schedules = new ObservableCollection<Schedule>(scheduleList);
        }
        /// <summary>
        /// LoadGroup through LoadTeachers follow one pattern: fetch a list from a new manager, wrap
        /// it in a new ObservableCollection and raise one property change.
        /// </summary>
        public void LoadGroup()
        {
            GroupManager groupManager = new GroupManager();
            List<Group> groupList = groupManager.GetAllGroupList();

            Group = new ObservableCollection<Group>(groupList);
        }
        public void LoadPavilion()
        {
            PavilionManager pavilionManager = new PavilionManager();
            List<Pavilion> pavilionList = pavilionManager.GetAllPavilionList();

            Pavilion = new ObservableCollection<Pavilion>(pavilionList);
        }
        public void LoadClassTimes()
        {
            ClassTimeManager classTimeManager = new ClassTimeManager();
            List<ClassTime> classTimeList = classTimeManager.GetAllClassTimes();

            ClassTimes = new ObservableCollection<ClassTime>(classTimeList);
        }
        public void LoadSubject()
        {
            SubjectManager subjectManager = new SubjectManager();
            List<Subject> subjectList = subjectManager.GetAllSubjectList();

            Subject = new ObservableCollection<Subject>(subjectList);
        }
        public void LoadTeachers()
        {
            TeacherManager teacherManager = new TeacherManager();
            List<Teacher> teacherList = teacherManager.GetAllTeacherList();

            Teachers = new ObservableCollection<Teacher>(teacherList);
        }
        /// <summary>
        /// Filters combine with AND and match by case-sensitive substring. With IdFilter "1", ids
        /// 1, 10 and 21 all pass. An entry whose teacher, subject, group, time or room was deleted
        /// holds null there, and a filter on that column passes over it.
        /// </summary>
        private void ApplyFilter()
        {
            // AsQueryable over the in-memory collection: each Where below narrows it, and nothing
            // is evaluated until ToList at the end of this same call.
            var filtered = Schedules.AsQueryable();

            if (!string.IsNullOrEmpty(IdFilter))
            {
                // Text without digits, such as "a", matches no id, so the list becomes empty.
                filtered = filtered.Where(s => s.Id.ToString().Contains(IdFilter));
            }
            if (!string.IsNullOrEmpty(TeacherFilter))
            {
                // FullName joins surname, first name and patronymic with single spaces, so "L F"
                // matches when the surname ends in L and the first name starts with F.
                filtered = filtered.Where(s => s.Teacher != null && s.Teacher.FullName.Contains(TeacherFilter));
            }
            if (!string.IsNullOrEmpty(SubjectNameFilter))
            {
                filtered = filtered.Where(s => s.Subject != null && s.Subject.Name.Contains(SubjectNameFilter));
            }
            if (!string.IsNullOrEmpty(SubjectTypeFilter))
            {
                // One converter is built per call and shared by every row's test. Convert gets
                // only the value, with null target type, parameter and culture, and its result is
                // matched as text, so the filter compares against the converter's output, not the
                // stored Type number.
                var converter = new SubjectTypeConverter();

                filtered = filtered.Where(s => s.Subject != null && converter.Convert(s.Subject.Type, null, null, null)
                                           .ToString().Contains(SubjectTypeFilter));
            }
            if (!string.IsNullOrEmpty(GroupFilter))
            {
                // Group numbers are matched as text: number 1205 passes the filters "12", "20" and
                // "05".
                filtered = filtered.Where(s => s.Group != null && s.Group.Number.ToString().Contains(GroupFilter));
            }
            if (!string.IsNullOrEmpty(TimeFilter))
            {
                // Matches FormattedClassTime, so typed text such as "08:30 - 10" matches what the
                // grid shows; with no class time it is empty and matches no filter.
                filtered = filtered.Where(s => s.FormattedClassTime.Contains(TimeFilter));
            }
            if (!string.IsNullOrEmpty(DayFilter))
            {
                var converter = new DayOfWeekConverter();
                // Works like the type filter: DayWeek goes through DayOfWeekConverter, and the
                // filter matches the text of its output, not the stored number.
                filtered = filtered.Where(s => s.ClassTime != null && converter.Convert(s.ClassTime.DayWeek, null, null, null)
                                           .ToString().Contains(DayFilter));
            }
            if (!string.IsNullOrEmpty(ParityFilter))
            {
                var converter = new ParityConverter();
                // EvenNumberedWeek goes through ParityConverter in the same way, so the filter is
                // matched against the converter's text for true or false.
                filtered = filtered.Where(s => s.ClassTime != null && converter.Convert(s.ClassTime.EvenNumberedWeek, null, null, null)
                                           .ToString().Contains(ParityFilter));
            }
            if (!string.IsNullOrEmpty(PavilionFilter))
            {
                // Marking and Auditorium are joined with no separator: marking "A" and auditorium
                // "101" give "A101", which matches "A1" across the boundary.
                filtered = filtered.Where(s => s.Pavilion != null && (s.Pavilion.Marking + s.Pavilion.Auditorium).Contains(PavilionFilter));
            }

            // Runs the query once and replaces FilteredSchedules with a new collection, which
            // raises its change; the rows are the same Schedule objects held in Schedules.
            FilteredSchedules = new ObservableCollection<Schedule>(filtered.ToList());
        }
    }
}
