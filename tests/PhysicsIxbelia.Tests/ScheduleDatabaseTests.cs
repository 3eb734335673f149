/*
 * Exercises the data managers and view models against a database file that is rebuilt before every
 * test, covering adds, updates, deletes, joined schedule reads and the schedule filters. The
 * constructor deletes Schedule.accdb and replays the schema, so each test starts with empty
 * tables. Tests then add rows through the managers and read them back through a view model or a
 * second manager call. AddOneOfEach gives the schedule tests a ready entry whose five references
 * all have different Ids. The tests must run one at a time because they all share that one file.
 */
using PhysicsIxbelia.BusinessLogic.Converter;
using PhysicsIxbelia.BusinessLogic.Managers;
using PhysicsIxbelia.Data;
using PhysicsIxbelia.ViewModel;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Xunit;

// The tests share one Schedule.accdb beside the test assembly, where AppDbContext looks.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhysicsIxbelia.Tests
{
    public class ScheduleDatabaseTests
    {
        private static readonly string DatabasePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schedule.accdb");

        // Builds a fresh database from src/Schedule.sql before each test.
        public ScheduleDatabaseTests()
        {
            // File.Delete does nothing when the file is missing, so the first run needs no
            // existing database.
            File.Delete(DatabasePath);
            var context = new AppDbContext();
            // The connection is opened once and held across all schema statements, which run on it
            // without opening it themselves.
            context.OpenConnection();
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schedule.sql"));
            // Splitting on ';' treats every semicolon as the end of a statement, so the schema
            // must not contain one inside a literal; blank pieces, such as the text after the last
            // ';', are skipped.
            foreach (string statement in schema.Split(';').Where(s => !string.IsNullOrWhiteSpace(s)))
            {
                using (var command = new OleDbCommand(statement, context.Connection_to_DB))
                {
                    command.ExecuteNonQuery();
                }
            }
            // Closed before the test body runs, so each manager opens the file through its own
            // context.
            context.CloseConnection();
        }

        [Fact]
        public void Teachers_are_added_listed_updated_and_deleted()
        {
            var manager = new TeacherManager();
            // Both teachers are written through TeacherManager and then read back by a new
            // TeacherViewModel, so the list reflects the database.
            Assert.True(manager.AddTeacher(new Teacher { Last_name = "Иванов", First_name = "Иван", Patronymic = "Иванович" }));
            Assert.True(manager.AddTeacher(new Teacher { Last_name = "Петров", First_name = "Пётр", Patronymic = "Петрович" }));
            var viewModel = new TeacherViewModel();
            // FullName is expected as last name, first name, patronymic, in insertion order.
            Assert.Equal(new[] { "Иванов Иван Иванович", "Петров Пётр Петрович" }, viewModel.Teachers.Select(t => t.FullName));

            int firstId = viewModel.Teachers[0].Id;
            // The test updates the first row's Id and deletes the second; after the reload,
            // exactly that first row must remain, with its new name.
            Assert.True(manager.UpdateTeacher(new Teacher { Id = firstId, Last_name = "Сидоров", First_name = "Сидор", Patronymic = "Сидорович" }));
            Assert.True(manager.DeleteTeacher(viewModel.Teachers[1].Id));
            // Re-reads the table so that the assertions below check the database after the update
            // and the delete.
            viewModel.LoadTeachers();

            Teacher left = Assert.Single(viewModel.Teachers);
            Assert.Equal(firstId, left.Id);
            Assert.Equal("Сидоров Сидор Сидорович", left.FullName);
        }

        [Fact]
        public void Groups_are_added_listed_updated_and_deleted()
        {
            var manager = new GroupManager();
            Assert.True(manager.AddGroup(new Group { Number = 101 }));
            Assert.True(manager.AddGroup(new Group { Number = 102 }));
            var viewModel = new GroupViewModel();
            // Group numbers come back in insertion order, 101 then 102.
            Assert.Equal(new[] { 101, 102 }, viewModel.Groups.Select(g => g.Number));

            int firstId = viewModel.Groups[0].Id;
            Assert.True(manager.UpdateGroup(new Group { Id = firstId, Number = 201 }));
            Assert.True(manager.DeleteGroup(viewModel.Groups[1].Id));
            viewModel.LoadGroups();

            Group left = Assert.Single(viewModel.Groups);
            Assert.Equal(firstId, left.Id);
            Assert.Equal(201, left.Number);
        }

        [Fact]
        public void Subjects_are_added_listed_updated_and_deleted()
        {
            var manager = new SubjectManager();
            Assert.True(manager.AddSubject(new Subject { Name = "Физика", Type = 0 }));
            Assert.True(manager.AddSubject(new Subject { Name = "Оптика", Type = 1 }));
            var viewModel = new SubjectViewModel();
            // Each subject is compared as Name and Type joined by a space, for example "Физика 0".
            Assert.Equal(new[] { "Физика 0", "Оптика 1" }, viewModel.Subjects.Select(s => s.Name + " " + s.Type));

            int firstId = viewModel.Subjects[0].Id;
            // Type 2 is the last index that SubjectTypeConverter names, so the update also checks
            // that an int Type round-trips.
            Assert.True(manager.UpdateSubject(new Subject { Id = firstId, Name = "Механика", Type = 2 }));
            Assert.True(manager.DeleteSubject(viewModel.Subjects[1].Id));
            viewModel.LoadSubjects();

            Subject left = Assert.Single(viewModel.Subjects);
            Assert.Equal(firstId, left.Id);
            Assert.Equal("Механика 2", left.Name + " " + left.Type);
        }

        [Fact]
        public void Rooms_are_added_listed_updated_and_deleted()
        {
            var manager = new PavilionManager();
            Assert.True(manager.AddPavilion(new Pavilion { Marking = "2", Auditorium = "105" }));
            Assert.True(manager.AddPavilion(new Pavilion { Marking = "3", Auditorium = "210" }));
            var viewModel = new PavilionViewModel();
            // Each room is compared as Marking followed by Auditorium, the same text that
            // PavilionConverter shows: "2" + "105" gives "2105".
            Assert.Equal(new[] { "2105", "3210" }, viewModel.Pavilions.Select(p => p.Marking + p.Auditorium));
            var changed = new List<string>();
            // Records every PropertyChanged name so that the order of notifications can be
            // asserted.
            viewModel.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            viewModel.SelectedPavilion = viewModel.Pavilions[1];
            // Selecting a room must raise SelectedPavilion first, then Auditorium, and nothing
            // else.
            Assert.Equal(new[] { "SelectedPavilion", "Auditorium" }, changed);

            int firstId = viewModel.Pavilions[0].Id;
            // The expected "1001" checks that Auditorium "001" keeps its leading zeros, so the
            // value must round-trip as text.
            Assert.True(manager.UpdatePavilion(new Pavilion { Id = firstId, Marking = "1", Auditorium = "001" }));
            Assert.True(manager.DeletePavilion(viewModel.Pavilions[1].Id));
            viewModel.LoadPavilions();

            Pavilion left = Assert.Single(viewModel.Pavilions);
            Assert.Equal(firstId, left.Id);
            Assert.Equal("1001", left.Marking + left.Auditorium);
        }

        [Fact]
        public void A_class_time_is_added_and_updated_under_the_same_id()
        {
            var manager = new ClassTimeManager();
            // Only the hour and minute of StartLesson and EndLesson are checked below, so the date
            // part is not tested.
            Assert.True(manager.AddClassTime(new ClassTime
            {
                StartLesson = new DateTime(2026, 12, 14, 8, 30, 0),
                EndLesson = new DateTime(2026, 12, 14, 10, 5, 0),
                DayWeek = 2,
                EvenNumberedWeek = true
            }));
            var viewModel = new ClassTimeViewModel();
            ClassTime added = Assert.Single(viewModel.ClassTimes);
            Assert.Equal(("08:30", "10:05", 2, true), (added.StartLesson.ToString("HH:mm"), added.EndLesson.ToString("HH:mm"), added.DayWeek, added.EvenNumberedWeek));

            // Changes every field of the loaded item in place, then passes that same object to
            // UpdateClassTime.
            added.StartLesson = new DateTime(2026, 12, 14, 12, 0, 0);
            added.EndLesson = new DateTime(2026, 12, 14, 13, 35, 0);
            added.DayWeek = 6;
            added.EvenNumberedWeek = false;
            Assert.True(manager.UpdateClassTime(added));

            viewModel.LoadClassTimes();
            ClassTime updated = Assert.Single(viewModel.ClassTimes);
            // added.Id must be unchanged after the update, even though the comment further down
            // describes this update as a delete and a reinsert.
            Assert.Equal((added.Id, "12:00", "13:35", 6, false), (updated.Id, updated.StartLesson.ToString("HH:mm"), updated.EndLesson.ToString("HH:mm"), updated.DayWeek, updated.EvenNumberedWeek));
        }

        [Fact]
        public void A_schedule_entry_joins_its_rows_and_is_updated_and_deleted()
        {
            // The five rows that the entry points to are the 1st, 2nd, 3rd, 4th and 5th rows of
            // their tables, so their Ids differ.
            Schedule entry = AddOneOfEach();
            var manager = new ScheduleManager();
            Assert.True(manager.AddSchedule(entry));

            // Both read paths, the list and the single read by Id, are checked against the same
            // expected values.
            Schedule listed = Assert.Single(manager.GetAllScheduleList());
            Schedule read = manager.GetScheduleById(listed.Id);
            foreach (Schedule joined in new[] { listed, read })
            {
                Assert.Equal("Иванов Иван Иванович", joined.Teacher.FullName);
                Assert.Equal("Физика", joined.Subject.Name);
                Assert.Equal(101, joined.Group.Number);
                // "08:30 - 10:05" comes from the last class time that AddOneOfEach adds: hour 8,
                // ending at minute 5 of hour 8 + 2.
                Assert.Equal("08:30 - 10:05", joined.FormattedClassTime);
                Assert.Equal("2105", joined.Pavilion.Marking + joined.Pavilion.Auditorium);
            }

            // Adding group 202 makes it the last group row, and that row is then put into the
            // entry before the update.
            new GroupManager().AddGroup(new Group { Number = 202 });
            read.Group = new GroupManager().GetAllGroupList().Last();
            Assert.True(manager.UpdateSchedule(read));
            Schedule updated = manager.GetScheduleById(read.Id);
            Assert.Equal(202, updated.Group.Number);
            // The subject is checked too, so an update that changes the group must leave the other
            // columns alone.
            Assert.Equal("Физика", updated.Subject.Name);

            Assert.True(manager.DeleteSchedule(read.Id));
            // After the delete, the list is empty rather than null.
            Assert.Empty(manager.GetAllScheduleList());
        }

        [Fact]
        public void The_schedule_tabs_header_filters_match_the_text_that_the_grid_shows()
        {
            // Each table gets two rows, and schedule row i joins row i of every table, so the
            // first entry is Иванов, Физика, 101, day 0, odd week, 2105 and the second is Петров,
            // Оптика, 102, day 2, even week, 3210.
            new TeacherManager().AddTeacher(new Teacher { Last_name = "Иванов", First_name = "Иван", Patronymic = "Иванович" });
            new TeacherManager().AddTeacher(new Teacher { Last_name = "Петров", First_name = "Пётр", Patronymic = "Петрович" });
            new SubjectManager().AddSubject(new Subject { Name = "Физика", Type = 0 });
            new SubjectManager().AddSubject(new Subject { Name = "Оптика", Type = 1 });
            new GroupManager().AddGroup(new Group { Number = 101 });
            new GroupManager().AddGroup(new Group { Number = 102 });
            new ClassTimeManager().AddClassTime(new ClassTime { StartLesson = new DateTime(2026, 12, 14, 8, 30, 0), EndLesson = new DateTime(2026, 12, 14, 10, 5, 0), DayWeek = 0, EvenNumberedWeek = false });
            new ClassTimeManager().AddClassTime(new ClassTime { StartLesson = new DateTime(2026, 12, 14, 10, 15, 0), EndLesson = new DateTime(2026, 12, 14, 11, 50, 0), DayWeek = 2, EvenNumberedWeek = true });
            new PavilionManager().AddPavilion(new Pavilion { Marking = "2", Auditorium = "105" });
            new PavilionManager().AddPavilion(new Pavilion { Marking = "3", Auditorium = "210" });
            // Each list is read again inside the loop, and index row picks the row that was added
            // in the same position above.
            for (int row = 0; row < 2; row++)
            {
                new ScheduleManager().AddSchedule(new Schedule
                {
                    Teacher = new TeacherManager().GetAllTeacherList()[row],
                    Subject = new SubjectManager().GetAllSubjectList()[row],
                    Group = new GroupManager().GetAllGroupList()[row],
                    ClassTime = new ClassTimeManager().GetAllClassTimes()[row],
                    Pavilion = new PavilionManager().GetAllPavilionList()[row]
                });
            }

            var viewModel = new MainViewModel();
            // With every filter empty, both entries pass.
            Assert.Equal(2, viewModel.FilteredSchedules.Count);
            Schedule first = viewModel.FilteredSchedules[0], second = viewModel.FilteredSchedules[1];
            Assert.Equal("10:15 - 11:50", second.FormattedClassTime);
            // The time filter matches this text, so what TimeConverter shows must equal
            // FormattedClassTime exactly.
            Assert.Equal(second.FormattedClassTime, new TimeConverter().Convert(second.ClassTime, null, null, null));
            Assert.Equal("3210", new PavilionConverter().Convert(second.Pavilion, null, null, null));

            // Each filter as its header box sets it, to part of one entry's text, then cleared.
            var filters = new (Action<string> Set, string Text, Schedule Left)[]
            {
                (text => viewModel.IdFilter = text, second.Id.ToString(), second),
                (text => viewModel.TeacherFilter = text, "Иванов", first),
                (text => viewModel.SubjectNameFilter = text, "Опт", second),
                (text => viewModel.SubjectTypeFilter = text, "Лаборат", second),
                (text => viewModel.GroupFilter = text, "101", first),
                (text => viewModel.TimeFilter = text, "10:15 - 11", second),
                (text => viewModel.DayFilter = text, "Понедельник", first),
                (text => viewModel.ParityFilter = text, "Четная", second),
                (text => viewModel.PavilionFilter = text, "3210", second)
            };
            // Each filter text is part of only one entry's displayed text; for example "10:15 -
            // 11" is a prefix of the second entry's time and "Лаборат" a prefix of the text for
            // subject type 1, so exactly that entry must remain.
            foreach (var filter in filters)
            {
                filter.Set(filter.Text);
                // Assert.Same demands the very object from FilteredSchedules, not an equal copy;
                // "Четная" must leave only the even entry even though "Нечетная" contains "четная"
                // in lower case.
                Assert.Same(filter.Left, Assert.Single(viewModel.FilteredSchedules));
                // Clearing this filter before the next one is set means each filter is tested
                // alone.
                filter.Set("");
                Assert.Equal(2, viewModel.FilteredSchedules.Count);
            }

            // Filters combine: the teacher filter keeps only the first entry and the parity filter
            // only the second, so together they leave none.
            viewModel.TeacherFilter = "Иванов";
            viewModel.ParityFilter = "Четная";
            Assert.Empty(viewModel.FilteredSchedules);
            viewModel.TeacherFilter = "";
            viewModel.ParityFilter = "";
            // Once both filters are cleared, the original order, first then second, comes back.
            Assert.Equal(new[] { first, second }, viewModel.FilteredSchedules);
        }

        [Fact]
        public void Updates_of_an_id_that_no_row_has_return_false()
        {
            // Id 42 matches no row in the fresh tables.
            Assert.False(new TeacherManager().UpdateTeacher(new Teacher { Id = 42, Last_name = "Иванов", First_name = "Иван", Patronymic = "Иванович" }));
            Assert.False(new SubjectManager().UpdateSubject(new Subject { Id = 42, Name = "Физика" }));
            Assert.False(new GroupManager().UpdateGroup(new Group { Id = 42, Number = 101 }));
            Assert.False(new PavilionManager().UpdatePavilion(new Pavilion { Id = 42, Marking = "2", Auditorium = "105" }));
            // The delete-and-reinsert updates insert nothing when the delete matched no row.
            Assert.False(new ClassTimeManager().UpdateClassTime(new ClassTime { Id = 42 }));
            // Confirms that the failed class-time update inserted nothing.
            Assert.Empty(new ClassTimeManager().GetAllClassTimes());
            Schedule entry = AddOneOfEach();
            // The entry points to existing rows but has an Id that no schedule row has.
            entry.Id = 42;
            Assert.False(new ScheduleManager().UpdateSchedule(entry));
            Assert.Empty(new ScheduleManager().GetAllScheduleList());
        }

        [Fact]
        public void Reads_of_an_id_that_no_row_has_return_null()
        {
            // Each read by a missing Id returns null rather than an empty object.
            Assert.Null(new TeacherManager().GetTeacherById(42));
            Assert.Null(new SubjectManager().GetSubjectById(42));
            Assert.Null(new GroupManager().GetGroupById(42));
            Assert.Null(new ClassTimeManager().GetClassTimeById(42));
            Assert.Null(new PavilionManager().GetPavilionById(42));
            Assert.Null(new ScheduleManager().GetScheduleById(42));
        }

        [Fact]
        public void An_entry_whose_teacher_was_deleted_reads_back_with_no_teacher()
        {
            Schedule entry = AddOneOfEach();
            var manager = new ScheduleManager();
            manager.AddSchedule(entry);
            // Only the teacher is deleted; the schedule row and its other referenced rows stay.
            Assert.True(new TeacherManager().DeleteTeacher(entry.Teacher.Id));

            Schedule read = Assert.Single(manager.GetAllScheduleList());
            // The entry still reads back, with Teacher null while the subject join stays filled.
            Assert.Null(read.Teacher);
            Assert.Equal("Физика", read.Subject.Name);

            // Its update fails on the missing teacher, and the entry stays as it was.
            Assert.False(manager.UpdateSchedule(read));
            // The same single entry with the same Id is still there after the failed update.
            Assert.Equal(read.Id, Assert.Single(manager.GetAllScheduleList()).Id);
            // A filter on the teacher column passes over it.
            Assert.Empty(new MainViewModel { TeacherFilter = "Иванов" }.FilteredSchedules);
        }

        [Fact]
        public void With_no_tables_adds_fail_and_lists_come_back_empty_but_groups_null()
        {
            // Deleting the file that the constructor built leaves the managers with no tables,
            // which sends every call below into its error path.
            File.Delete(DatabasePath);

            Assert.False(new TeacherManager().AddTeacher(new Teacher { Last_name = "Иванов", First_name = "Иван", Patronymic = "Иванович" }));
            // GroupManager's list read is expected to return null on this error, while the other
            // list reads return an empty list.
            Assert.Null(new GroupManager().GetAllGroupList());
            Assert.Empty(new TeacherManager().GetAllTeacherList());
            Assert.Empty(new SubjectManager().GetAllSubjectList());
            Assert.Empty(new ClassTimeManager().GetAllClassTimes());
            Assert.Empty(new PavilionManager().GetAllPavilionList());
            Assert.Empty(new ScheduleManager().GetAllScheduleList());
        }

        // Adds a teacher, a subject, a group, a class time and a room, and returns an unsaved
        // entry that joins the last of each, as the schedule tab builds it from the Ids of its
        // combos. Each table gets one row more than the one before, so that the five Ids differ
        // and a mixed-up column shows.
        private static Schedule AddOneOfEach()
        {
            // One teacher, two subjects, three groups, four class times and five rooms: the last
            // subject is Физика, the last group 101, the last class time 08:30 to 10:05 and the
            // last room 2105.
            new TeacherManager().AddTeacher(new Teacher { Last_name = "Иванов", First_name = "Иван", Patronymic = "Иванович" });
            foreach (string name in new[] { "Химия", "Физика" })
                new SubjectManager().AddSubject(new Subject { Name = name, Type = 0 });
            for (int number = 99; number <= 101; number++)
                new GroupManager().AddGroup(new Group { Number = number });
            // hour runs from 5 to 8, and each lesson ends at minute 5 of hour + 2, 1 h 35 min
            // after it starts; hour 8 gives 08:30 to 10:05.
            for (int hour = 5; hour <= 8; hour++)
                new ClassTimeManager().AddClassTime(new ClassTime { StartLesson = new DateTime(2026, 12, 14, hour, 30, 0), EndLesson = new DateTime(2026, 12, 14, hour + 2, 5, 0) });
            for (int auditorium = 101; auditorium <= 105; auditorium++)
                new PavilionManager().AddPavilion(new Pavilion { Marking = "2", Auditorium = auditorium.ToString() });
            // Last() relies on each list putting the newest row at the end.
            return new Schedule
            {
                Teacher = new TeacherManager().GetAllTeacherList().Last(),
                Subject = new SubjectManager().GetAllSubjectList().Last(),
                Group = new GroupManager().GetAllGroupList().Last(),
                ClassTime = new ClassTimeManager().GetAllClassTimes().Last(),
                Pavilion = new PavilionManager().GetAllPavilionList().Last()
            };
        }
    }
}
