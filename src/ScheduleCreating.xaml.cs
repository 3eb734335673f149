/*
 * Drives a window whose tabs cover schedule entries, teachers, groups, class times, subjects and
 * pavilions. Six view models are built once in the constructor and reused. Switching tabs swaps
 * the window's DataContext to the matching one and calls its load method, so every inherited
 * binding follows the active tab. Each grid's selection handler copies the chosen row into input
 * controls. Add, Update and Delete buttons check those inputs, build a fresh data object, hand it
 * to a per-table manager created on the spot, and on a true result clear the inputs and reload the
 * active view model.
 */
using PhysicsIxbelia.BusinessLogic.Managers;
using PhysicsIxbelia.Data;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PhysicsIxbelia.BusinessLogic.Converter;
using PhysicsIxbelia.ViewModel;
using PhysicsIxbelia.BusinessLogic;
using System.Windows.Markup;
using MdXaml;

namespace PhysicsIxbelia
{
    public partial class ScheduleCreating : System.Windows.Window
    {
        /// <summary>
        /// Schedule tab's view model. It is the initial DataContext and the only model whose filter
        /// properties Filter_TextChanged writes.
        /// </summary>
        private readonly MainViewModel schedule_MainViewModel;
        /// <summary>
        /// One instance per tab, kept for the window's lifetime. TabControl_SelectionChanged
        /// compares DataContext against these references to decide whether a switch happened and a
        /// reload is due.
        /// </summary>
        private readonly TeacherViewModel teacher_viewModel;
        private readonly GroupViewModel group_viewModel;
        private readonly ClassTimeViewModel class_viewModel;
        private readonly SubjectViewModel subject_viewModel;
        private readonly PavilionViewModel pavilionViewModel;

        /// <summary>
        /// Builds every view model up front so the reference checks on tab switches have fixed
        /// targets. Only the schedule model becomes DataContext here. None of the Load calls that a
        /// tab switch makes are run from the constructor.
        /// </summary>
        public ScheduleCreating()
        {
            InitializeComponent();
            schedule_MainViewModel = new MainViewModel();
            teacher_viewModel = new TeacherViewModel();
            group_viewModel = new GroupViewModel();
            class_viewModel = new ClassTimeViewModel();
            subject_viewModel = new SubjectViewModel();
            pavilionViewModel = new PavilionViewModel();
            // Empties whatever items the two combos hold after InitializeComponent, before any
            // DataContext is assigned.
            ThisMainTeacherComboBox.Items.Clear();
            ThisMainClassTimeComboBox.Items.Clear();
            this.DataContext = schedule_MainViewModel;
            // Fixed sample markdown shown in MarkdownViewer. It is independent of any loaded data
            // or selection.
            string markdown = @"
# Заголовок первого уровня
## Заголовок второго уровня
- Элемент списка 1
- Элемент списка 2
- Элемент списка 3

**Жирный текст**

*Курсивный текст*

[Ссылка](https://example.com)

```csharp
// Пример кода на C#
Console.WriteLine(""Hello, World!"");
```
";
            MarkdownViewer.Markdown = markdown;
        }

        /// <summary>
        /// Routes typing in any filter box to the schedule view model's filter property of the same
        /// name. The box's Text is passed through unchanged, including empty text.
        /// </summary>
        private void Filter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Filters are written only while the schedule model is the DataContext. Text changes
            // that arrive while another tab is active fall through without effect.
            if (this.DataContext == schedule_MainViewModel)
                if (sender is TextBox changedTextbox)
                    switch (changedTextbox.Name)
                    {
                        // Dispatch is by the sender's Name. A filter box whose name is not one of
                        // these cases is ignored, so the XAML names and these case labels must
                        // stay in step.
                        case "IdFilter":
                            schedule_MainViewModel.IdFilter = changedTextbox.Text;
                            break;
                        case "TeacherFilter":
                            schedule_MainViewModel.TeacherFilter = changedTextbox.Text;
                            break;
                        case "SubjectNameFilter":
                            schedule_MainViewModel.SubjectNameFilter = changedTextbox.Text;
                            break;
                        case "SubjectTypeFilter":
                            schedule_MainViewModel.SubjectTypeFilter = changedTextbox.Text;
                            break;
                        case "GroupFilter":
                            schedule_MainViewModel.GroupFilter = changedTextbox.Text;
                            break;
                        case "TimeFilter":
                            schedule_MainViewModel.TimeFilter = changedTextbox.Text;
                            break;
                        case "DayFilter":
                            schedule_MainViewModel.DayFilter = changedTextbox.Text;
                            break;
                        case "ParityFilter":
                            schedule_MainViewModel.ParityFilter = changedTextbox.Text;
                            break;
                        case "PavilionFilter":
                            schedule_MainViewModel.PavilionFilter = changedTextbox.Text;
                            break;
                    }
        }

        /// <summary>
        /// Picks the view model for whichever tab is now selected. The tabs are tested in a fixed
        /// order, and the first selected one wins.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Schedule.IsSelected)
            {
                // Reloading happens only on an actual switch. Repeated SelectionChanged events
                // that leave the same tab selected therefore do nothing and cost no reload.
                if (this.DataContext != schedule_MainViewModel)
                {
                    // DataContext is assigned before loading, so the Load calls reach the same
                    // instance the bindings now point at. The schedule tab also reloads teachers,
                    // subjects, groups, class times and pavilions, the five related lists a
                    // schedule entry refers to.
                    this.DataContext = schedule_MainViewModel;
                    (this.DataContext as MainViewModel).LoadSchedule();
                    (this.DataContext as MainViewModel).LoadTeachers();
                    (this.DataContext as MainViewModel).LoadSubject();
                    (this.DataContext as MainViewModel).LoadGroup();
                    (this.DataContext as MainViewModel).LoadClassTimes();
                    (this.DataContext as MainViewModel).LoadPavilion();
                }
            }
            else if (Teachers.IsSelected)
            {
                if (this.DataContext != teacher_viewModel)
                {
                    this.DataContext = teacher_viewModel;
                    (this.DataContext as TeacherViewModel).LoadTeachers();
                }
            }
            else if (Groups.IsSelected)
            {
                if (this.DataContext != group_viewModel)
                {
                    this.DataContext = group_viewModel;
                    (this.DataContext as GroupViewModel).LoadGroups();
                }
            }
            else if (Time.IsSelected)
            {
                if (this.DataContext != class_viewModel)
                {
                    this.DataContext = class_viewModel;
                    (this.DataContext as ClassTimeViewModel).LoadClassTimes();
                }
            }
            else if (Type_of_lesson.IsSelected)
            {
                if (this.DataContext != subject_viewModel)
                {
                    this.DataContext = subject_viewModel;
                    (this.DataContext as SubjectViewModel).LoadSubjects();
                }
            }
            else if (Pavilion.IsSelected)
            {
                if (this.DataContext != pavilionViewModel)
                {
                    this.DataContext = pavilionViewModel;
                    (this.DataContext as PavilionViewModel).LoadPavilions();
                }
            }

        }
        /// <summary>
        /// Replaces the grid's copy with its own: the displayed text of every selected cell goes to
        /// the clipboard as plain text.
        /// </summary>
        private void ScheduleGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Equality with ModifierKeys.Control means only plain Ctrl+C matches. Ctrl+Shift+C and
            // other combinations fall through to default handling.
            if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
            {
                var selectedCells = ScheduleGrid.SelectedCells;
                if (selectedCells.Count > 0)
                {
                    string clipboardData = "";
                    // Cells are joined in SelectedCells order, one per line, each followed by a
                    // newline. For example, cells showing "5" and "Math" give "5\nMath\n". Cells
                    // whose displayed element is not a TextBlock are skipped, so a selection of
                    // only such cells copies an empty string.
                    foreach (var cellInfo in selectedCells)
                    {
                        var textBlock = cellInfo.Column?.GetCellContent(cellInfo.Item) as TextBlock;
                        if (textBlock != null)
                        {
                            clipboardData += textBlock.Text + "\n";
                        }
                    }
                    Clipboard.SetText(clipboardData);
                }
                // Handled is set even when no cells are selected, so Ctrl+C never reaches the
                // grid's built-in copy.
                e.Handled = true; // предотвратить стандартное обработку нажатия клавиш 
            }
        }
        /// <summary>
        /// Shows the current cell's value as readable text in ScheduleSelectionTextBlock. It also
        /// loads the row's related Ids into the five combos, so the row can be edited and saved
        /// with UpdateMainScheduleButton_Click.
        /// </summary>
        private void ScheduleGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            if (sender is DataGrid dataGrid && dataGrid.CurrentCell != null && dataGrid.CurrentCell.Item != null)
            {
                object selectedItem = dataGrid.CurrentCell.Item;
                if (dataGrid.CurrentCell.Column != null)
                {
                    // DisplayIndex is the column's on-screen position, so each case below is tied
                    // to where a column appears, not to which property it shows. If columns are
                    // reordered, the case order must be changed to match.
                    int selectedColumnIndex = dataGrid.CurrentCell.Column.DisplayIndex;

                    var cellInfo = ScheduleGrid.CurrentCell;

                    // Получите содержимое ячейки
                    var content = cellInfo.Column.GetCellContent(cellInfo.Item);
                    // The row object is read through the cell content's DataContext, which is the
                    // Schedule bound to that row. Coded values (subject type, times, day, parity,
                    // pavilion) go through the same converter classes used for display, called
                    // directly with null parameters. Their result is turned into text with
                    // ToString.
                    switch (selectedColumnIndex)
                    {
                        case 0:
                            ScheduleSelectionTextBlock.Text = (content.DataContext as Schedule).Id.ToString();
                            break;
                        case 1:
                            ScheduleSelectionTextBlock.Text = (content.DataContext as Schedule).Teacher?.FullName;
                            break;
                        case 2:
                            ScheduleSelectionTextBlock.Text = (content.DataContext as Schedule).Subject?.Name;
                            break;
                        case 3:
                            var subjectType_converter = new SubjectTypeConverter();
                            ScheduleSelectionTextBlock.Text = subjectType_converter.Convert((content.DataContext as Schedule).Subject?.Type, null, null, null).ToString();
                            break;
                        case 4:
                            ScheduleSelectionTextBlock.Text = (content.DataContext as Schedule).Group?.Number.ToString();
                            break;
                        case 5:
                            var time_converter = new TimeConverter();
                            // Start and end are converted separately and joined with " - ", so the
                            // text block shows the lesson's span as a single string.
                            string StartLesson = time_converter.Convert((content.DataContext as Schedule).ClassTime?.StartLesson, null, null, null).ToString();
                            string EndLesson = time_converter.Convert((content.DataContext as Schedule).ClassTime?.EndLesson, null, null, null).ToString();
                            ScheduleSelectionTextBlock.Text = StartLesson + " - " + EndLesson;
                            break;
                        case 6:
                            var dayOfWeek_converter = new DayOfWeekConverter();
                            ScheduleSelectionTextBlock.Text = dayOfWeek_converter.Convert((content.DataContext as Schedule).ClassTime?.DayWeek, null, null, null).ToString();
                            break;
                        case 7:
                            var parity_converter = new ParityConverter();
                            ScheduleSelectionTextBlock.Text = parity_converter.Convert((content.DataContext as Schedule).ClassTime?.EvenNumberedWeek, null, null, null).ToString();
                            break;
                        case 8:
                            var pavilion_converter = new PavilionConverter();
                            // The whole Pavilion object is passed rather than one field, leaving
                            // it to the converter how marking and auditorium are combined.
                            ScheduleSelectionTextBlock.Text = pavilion_converter.Convert((content.DataContext as Schedule).Pavilion, null, null, null).ToString();
                            break;
                    }
                    // Each combo selects the item whose Id the entry holds; an Id that no item
                    // has, or a related row that was deleted and so reads back as null, leaves
                    // that combo with no selection.
                    ThisMainTeacherComboBox.SelectedValue = (content.DataContext as Schedule).Teacher?.Id;
                    ThisMainClassTimeComboBox.SelectedValue = (content.DataContext as Schedule).ClassTime?.Id;
                    ThisMainSubjectComboBox.SelectedValue = (content.DataContext as Schedule).Subject?.Id;
                    ThisMainGroupComboBox.SelectedValue = (content.DataContext as Schedule).Group?.Id;
                    ThisMainPavilionComboBox.SelectedValue = (content.DataContext as Schedule).Pavilion?.Id;
                }
            }
        }
        /// <summary>
        /// Builds a new entry from the five combo selections and saves it. On success it resets
        /// every combo to no selection, clears the message and reloads the grid. On failure it
        /// leaves the choices in place so the user can retry.
        /// </summary>
        private void AddMainScheduleButton_Click(object sender, RoutedEventArgs e)
        {
            // All five combos must be chosen; the ternaries below then always take the
            // SelectedValue branch.
            if (ThisMainClassTimeComboBox.SelectedIndex != -1 && ThisMainGroupComboBox.SelectedIndex != -1 &&
                ThisMainPavilionComboBox.SelectedIndex != -1 && ThisMainSubjectComboBox.SelectedIndex != -1 &&
                ThisMainTeacherComboBox.SelectedIndex != -1)
            {
                Schedule newSchedule = new Schedule();
                // Each Id is the chosen item's own Id, which the combo gives as its SelectedValue.
                newSchedule.ClassTime.Id = ThisMainClassTimeComboBox.SelectedIndex != -1 ? (int)ThisMainClassTimeComboBox.SelectedValue : -1;
                newSchedule.Group.Id = ThisMainGroupComboBox.SelectedIndex != -1 ? (int)ThisMainGroupComboBox.SelectedValue : -1;
                newSchedule.Pavilion.Id = ThisMainPavilionComboBox.SelectedIndex != -1 ? (int)ThisMainPavilionComboBox.SelectedValue : -1;
                newSchedule.Subject.Id = ThisMainSubjectComboBox.SelectedIndex != -1 ? (int)ThisMainSubjectComboBox.SelectedValue : -1;
                newSchedule.Teacher.Id = ThisMainTeacherComboBox.SelectedIndex != -1 ? (int)ThisMainTeacherComboBox.SelectedValue : -1;

                ScheduleManager manager = new ScheduleManager();
                // The manager's bool result alone decides between clearing the form and showing
                // the not-added message. No exception handling is done here.
                if (manager.AddSchedule(newSchedule))
                {
                    // SelectedIndex -1 clears each combo. A second click without new choices is
                    // then rejected by the all-selected check instead of saving again.
                    ThisMainClassTimeComboBox.SelectedIndex = -1;
                    ThisMainGroupComboBox.SelectedIndex = -1;
                    ThisMainPavilionComboBox.SelectedIndex = -1;
                    ThisMainSubjectComboBox.SelectedIndex = -1;
                    ThisMainTeacherComboBox.SelectedIndex = -1;
                    MainScheduleError.Text = "";
                    (this.DataContext as MainViewModel).LoadSchedule();
                }
                else
                {
                    MainScheduleError.Text = "Запись не была добавлена";
                }
            }
            else
            {
                MainScheduleError.Text = "Пожалуйста, заполните все ячейки. Иначе программа в данной версии будет работать некорректно";
            }

        }
        /// <summary>
        /// Same flow and checks as Add. It first requires a selected grid row and copies that row's
        /// Id into the new object.
        /// </summary>
        private void UpdateMainScheduleButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the Id is taken from the selected row; every other value comes from the combos.
            // Changing the grid selection after editing the combos therefore saves those combo
            // values onto the newly selected row.
            Schedule selectedSchedule = ScheduleGrid.SelectedItem as Schedule;
            if (selectedSchedule != null)
            {
                if (ThisMainClassTimeComboBox.SelectedIndex != -1 && ThisMainGroupComboBox.SelectedIndex != -1 &&
                ThisMainPavilionComboBox.SelectedIndex != -1 && ThisMainSubjectComboBox.SelectedIndex != -1 &&
                ThisMainTeacherComboBox.SelectedIndex != -1)
                {
                    Schedule newSchedule = new Schedule();
                    newSchedule.Id = selectedSchedule.Id;
                    // Same Id rule as in Add; the row Id comes from the grid selection so the
                    // manager updates that row rather than inserting.
                    newSchedule.ClassTime.Id = ThisMainClassTimeComboBox.SelectedIndex != -1 ? (int)ThisMainClassTimeComboBox.SelectedValue : -1;
                    newSchedule.Group.Id = ThisMainGroupComboBox.SelectedIndex != -1 ? (int)ThisMainGroupComboBox.SelectedValue : -1;
                    newSchedule.Pavilion.Id = ThisMainPavilionComboBox.SelectedIndex != -1 ? (int)ThisMainPavilionComboBox.SelectedValue : -1;
                    newSchedule.Subject.Id = ThisMainSubjectComboBox.SelectedIndex != -1 ? (int)ThisMainSubjectComboBox.SelectedValue : -1;
                    newSchedule.Teacher.Id = ThisMainTeacherComboBox.SelectedIndex != -1 ? (int)ThisMainTeacherComboBox.SelectedValue : -1;

                    ScheduleManager manager = new ScheduleManager();
                    if (manager.UpdateSchedule(newSchedule))
                    {
                        ThisMainClassTimeComboBox.SelectedIndex = -1;
                        ThisMainGroupComboBox.SelectedIndex = -1;
                        ThisMainPavilionComboBox.SelectedIndex = -1;
                        ThisMainSubjectComboBox.SelectedIndex = -1;
                        ThisMainTeacherComboBox.SelectedIndex = -1;
                        MainScheduleError.Text = "";
                        (this.DataContext as MainViewModel).LoadSchedule();
                    }
                    else
                    {
                        MainScheduleError.Text = "Запись не была обновлена";
                    }
                }
                else
                {
                    MainScheduleError.Text = "Пожалуйста, заполните все ячейки иначе программа в данной версии будет работать некорректно";
                }
            }
            else
            {
                MainScheduleError.Text = "Пожалуйста, выберите запись для удаления";
            }

        }
        /// <summary>
        /// Deletes by the selected row's Id only; the combos are not consulted. On success they are
        /// cleared along with the message and the grid is reloaded.
        /// </summary>
        private void DeleteMainScheduleButton_Click(object sender, RoutedEventArgs e)
        {
            Schedule selectedSchedule = ScheduleGrid.SelectedItem as Schedule;
            if (selectedSchedule != null)
            {
                ScheduleManager manager = new ScheduleManager();
                if (manager.DeleteSchedule(selectedSchedule.Id))
                {
                    ThisMainClassTimeComboBox.SelectedIndex = -1;
                    ThisMainGroupComboBox.SelectedIndex = -1;
                    ThisMainPavilionComboBox.SelectedIndex = -1;
                    ThisMainSubjectComboBox.SelectedIndex = -1;
                    ThisMainTeacherComboBox.SelectedIndex = -1;
                    MainScheduleError.Text = "";
                    (this.DataContext as MainViewModel).LoadSchedule();
                }
                else
                {
                    MainScheduleError.Text = "Запись не была удалена";
                }
            }
            else
            {
                MainScheduleError.Text = "Пожалуйста, выберите запись для удаления";
            }
        }
        /// <summary>
        /// Copies the three name parts into the edit boxes. When the selection becomes empty
        /// (null), the boxes keep their previous text.
        /// </summary>
        private void TeachersGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Teacher selectedTeacher = TeachersGrid.SelectedItem as Teacher;
            if (selectedTeacher != null)
            {

                ThisTeacherLastnameTextBox.Text = selectedTeacher.Last_name;
                ThisTeacherFirstNameTextBox.Text = selectedTeacher.First_name;
                ThisTeacherPatronymicTextBox.Text = selectedTeacher.Patronymic;

            }
        }
        /// <summary>
        /// Each empty field sets its own error label, and all three are checked before deciding, so
        /// one click reports every empty field at once. Only exactly "" counts as empty; a field of
        /// spaces passes.
        /// </summary>
        private void TeacherAddButton_Click(object sender, RoutedEventArgs e)
        {
            bool errorCheck = true;
            Teacher newTeacher = new Teacher();
            newTeacher.Last_name = ThisTeacherLastnameTextBox.Text;
            newTeacher.First_name = ThisTeacherFirstNameTextBox.Text;
            newTeacher.Patronymic = ThisTeacherPatronymicTextBox.Text;
            if (newTeacher.Last_name == "")
            {
                ThisTeacherLastnameError.Content = "Поле не может быть пустым";
                errorCheck = false;
            }
            if (newTeacher.First_name == "")
            {
                ThisTeacherFirstNameError.Content = "Поле не может быть пустым";
                errorCheck = false;
            }
            if (newTeacher.Patronymic == "")
            {
                ThisTeacherPatronymicError.Content = "Поле не может быть пустым";
                errorCheck = false;
            }
            // Error labels are cleared only after a successful save. A label from an earlier
            // failed attempt stays visible while the user fixes other fields.
            if (errorCheck)
            {
                TeacherManager manager = new TeacherManager();
                if (manager.AddTeacher(newTeacher))
                {
                    ThisTeacherLastnameTextBox.Text = "";
                    ThisTeacherFirstNameTextBox.Text = "";
                    ThisTeacherPatronymicTextBox.Text = "";
                    ThisTeacherLastnameError.Content = "";
                    ThisTeacherFirstNameError.Content = "";
                    ThisTeacherPatronymicError.Content = "";
                    AddTeacherError.Content = "";
                    (this.DataContext as TeacherViewModel).LoadTeachers();
                }
                else
                {
                    AddTeacherError.Content = "Преподаватель не был добавлен";
                }

            }
        }
        /// <summary>
        /// Same checks as Add. With no row selected, the Id stays whatever a new Teacher starts
        /// with and the update is still sent; the manager's result decides which message appears.
        /// </summary>
        private void TeacherUpgradeButton_Click(object sender, RoutedEventArgs e)
        {
            bool errorCheck = true;
            Teacher newTeacher = new Teacher();
            Teacher selectedTeacher = TeachersGrid.SelectedItem as Teacher;
            if (selectedTeacher != null)
            {
                newTeacher.Id = selectedTeacher.Id;
            }
            newTeacher.Last_name = ThisTeacherLastnameTextBox.Text;
            newTeacher.First_name = ThisTeacherFirstNameTextBox.Text;
            newTeacher.Patronymic = ThisTeacherPatronymicTextBox.Text;
            if (newTeacher.Last_name == "")
            {
                ThisTeacherLastnameError.Content = "Поле не может быть пустым";
                errorCheck = false;
            }
            if (newTeacher.First_name == "")
            {
                ThisTeacherFirstNameError.Content = "Поле не может быть пустым";
                errorCheck = false;
            }
            if (newTeacher.Patronymic == "")
            {
                ThisTeacherPatronymicError.Content = "Поле не может быть пустым";
                errorCheck = false;
            }
            if (errorCheck)
            {
                TeacherManager manager = new TeacherManager();
                if (manager.UpdateTeacher(newTeacher))
                {
                    ThisTeacherLastnameTextBox.Text = "";
                    ThisTeacherFirstNameTextBox.Text = "";
                    ThisTeacherPatronymicTextBox.Text = "";
                    ThisTeacherLastnameError.Content = "";
                    ThisTeacherFirstNameError.Content = "";
                    ThisTeacherPatronymicError.Content = "";
                    TeacherUpgradeError.Content = "";
                    (this.DataContext as TeacherViewModel).LoadTeachers();
                }
                else
                {
                    TeacherUpgradeError.Content = "Преподаватель не был обновлен";
                }
            }
        }
        /// <summary>
        /// Deletes by the selected row's Id and, on success, empties the edit boxes and their error
        /// labels before reloading.
        /// </summary>
        private void TeacherDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            Teacher selectedTeacher = TeachersGrid.SelectedItem as Teacher;
            if (selectedTeacher != null)
            {
                TeacherManager manager = new TeacherManager();
                if (manager.DeleteTeacher(selectedTeacher.Id))
                {
                    ThisTeacherLastnameTextBox.Text = "";
                    ThisTeacherFirstNameTextBox.Text = "";
                    ThisTeacherPatronymicTextBox.Text = "";
                    ThisTeacherLastnameError.Content = "";
                    ThisTeacherFirstNameError.Content = "";
                    ThisTeacherPatronymicError.Content = "";
                    TeacherDeleteError.Content = "";
                    (this.DataContext as TeacherViewModel).LoadTeachers();
                }
                else
                {
                    TeacherDeleteError.Content = "Преподаватель не был удален";
                }
            }
            else
            {
                TeacherDeleteError.Content = "Пожалуйста, выберите преподавателя для удаления";
            }
        }
        /// <summary>
        /// Shows Number through ToString, the same form int.TryParse reads back in Add and Update.
        /// </summary>
        private void GroupsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Group selectedGroup = GroupsGrid.SelectedItem as Group;
            if (selectedGroup != null)
            {
                ThisGroupNumberTextBox.Text = selectedGroup.Number.ToString();
            }
        }
        private void AddGroupButton_Click(object sender, RoutedEventArgs e)
        {
            Group newGroup = new Group();
            // int.TryParse accepts surrounding whitespace and a sign, so " 12 " gives 12 and "-3"
            // gives -3. Input like "12a", or a value beyond int range, fails and only the message
            // is set.
            if (string.IsNullOrWhiteSpace(ThisGroupNumberTextBox.Text) || !int.TryParse(ThisGroupNumberTextBox.Text, out int number))
            {
                AddGroupError.Content = "Введите корректный номер";
            }
            else
            {
                newGroup.Number = number;
                GroupManager manager = new GroupManager();
                if (manager.AddGroup(newGroup))
                {
                    ThisGroupNumberTextBox.Text = "";
                    AddGroupError.Content = "";
                    (this.DataContext as GroupViewModel).LoadGroups();
                }
                else
                {
                    AddGroupError.Content = "Группа не была добавлена";
                }
            }
        }
        /// <summary>
        /// Same parsing rule as Add. With no row selected, the Id stays whatever a new Group starts
        /// with, and the manager's result decides the message.
        /// </summary>
        private void UpdateGroupButton_Click(object sender, RoutedEventArgs e)
        {
            Group newGroup = new Group();
            Group selectedGroup = GroupsGrid.SelectedItem as Group;
            if (selectedGroup != null)
            {
                newGroup.Id = selectedGroup.Id;
            }
            if (string.IsNullOrWhiteSpace(ThisGroupNumberTextBox.Text) || !int.TryParse(ThisGroupNumberTextBox.Text, out int number))
            {
                UpdateGroupError.Content = "Введите корректный номер";
            }
            else
            {
                newGroup.Number = number;
                GroupManager manager = new GroupManager();
                if (manager.UpdateGroup(newGroup))
                {
                    ThisGroupNumberTextBox.Text = "";
                    UpdateGroupError.Content = "";
                    (this.DataContext as GroupViewModel).LoadGroups();
                }
                else
                {
                    UpdateGroupError.Content = "Группа не была обновлена";
                }
            }
        }
        /// <summary>
        /// With no row selected nothing happens and no message is shown, unlike the other delete
        /// buttons.
        /// </summary>
        private void DeleteGroupButton_Click(object sender, RoutedEventArgs e)
        {

            Group selectedGroup = GroupsGrid.SelectedItem as Group;
            if (selectedGroup != null)
            {
                GroupManager manager = new GroupManager();
                if (manager.DeleteGroup(selectedGroup.Id))
                {
                    ThisGroupNumberTextBox.Text = "";
                    DeleteGroupError.Content = "";
                    (this.DataContext as GroupViewModel).LoadGroups();
                }
                else
                {
                    DeleteGroupError.Content = "Группа не была удалена";
                }
            }
        }
        /// <summary>
        /// "HH:mm" writes a 24-hour clock time such as 14:05, which DateTime.TryParse in Add and
        /// Update reads back. DayWeek is used directly as the day combo's index, so the combo's
        /// item order must follow the stored day numbers. Parity maps true to index 1 and false to
        /// 0, matching the SelectedIndex == 1 test used when saving.
        /// </summary>
        private void ClassTimeGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ClassTime selectedClassTime = ClassTimeGrid.SelectedItem as ClassTime;
            if (selectedClassTime != null)
            {
                ThisStartLessonTimeTextBox.Text = selectedClassTime.StartLesson.ToString("HH:mm");
                ThisEndLessonTimeTextBox.Text = selectedClassTime.EndLesson.ToString("HH:mm");
                ThisDayOfWeekComboBox.SelectedIndex = selectedClassTime.DayWeek ;
                ThisParityComboBox.SelectedIndex = selectedClassTime.EvenNumberedWeek ? 1 : 0;
            }
        }
        private void AddClassTimeButton_Click(object sender, RoutedEventArgs e)
        {
            // Parity is not checked. An unselected parity combo (-1) saves as false, the same as
            // index 0.
            if (string.IsNullOrWhiteSpace(ThisStartLessonTimeTextBox.Text) ||
                string.IsNullOrWhiteSpace(ThisEndLessonTimeTextBox.Text) ||
                ThisDayOfWeekComboBox.SelectedIndex < 0)
            {
                AddClassTimeError.Content = "Все поля должны быть заполнены.";
                return;
            }

            // A time-only string such as "08:30" parses to that time on the current date. The
            // stored DateTime therefore also carries the day of entry; only its time part is shown
            // back in this window.
            if (DateTime.TryParse(ThisStartLessonTimeTextBox.Text, out DateTime startTime))
            {
                if (DateTime.TryParse(ThisEndLessonTimeTextBox.Text, out DateTime endTime))
                {
                    ClassTime newClassTime = new ClassTime
                    {
                        StartLesson = startTime,
                        EndLesson = endTime,
                        DayWeek = ThisDayOfWeekComboBox.SelectedIndex,
                        EvenNumberedWeek = ThisParityComboBox.SelectedIndex == 1
                    };

                    ClassTimeManager manager = new ClassTimeManager();
                    bool isAdded = manager.AddClassTime(newClassTime);
                    if (isAdded)
                    {
                        // The inputs are cleared only on success; on failure the entered values
                        // stay for another try.
                        ClearInputs_ClassTime();
                        (this.DataContext as ClassTimeViewModel).LoadClassTimes();
                    }
                    else
                    {
                        AddClassTimeError.Content = "Время занятий не было добавлено.";
                    }
                }
                else
                {
                    AddClassTimeError.Content = "Неверный формат времени.";
                }
            }
            else
            {
                AddClassTimeError.Content = "Неверный формат времени.";
            }
        }

        private void UpdateClassTimeButton_Click(object sender, RoutedEventArgs e)
        {
            // Needs a selected row first. After that it applies the same empty and format checks
            // as Add, writing to this tab's update message instead.
            ClassTime selectedClassTime = ClassTimeGrid.SelectedItem as ClassTime;
            if (selectedClassTime != null)
            {
                if (string.IsNullOrWhiteSpace(ThisStartLessonTimeTextBox.Text) ||
                    string.IsNullOrWhiteSpace(ThisEndLessonTimeTextBox.Text) ||
                    ThisDayOfWeekComboBox.SelectedIndex < 0)
                {
                    UpdateClassTimeError.Content = "Все поля должны быть заполнены.";
                    return;
                }

                if (DateTime.TryParse(ThisStartLessonTimeTextBox.Text, out DateTime startTime))
                {
                    if (DateTime.TryParse(ThisEndLessonTimeTextBox.Text, out DateTime endTime))
                    {
                        // As on the other tabs, a new object carries the values, so the selected
                        // grid object keeps what is saved if the update fails.
                        ClassTime newClassTime = new ClassTime
                        {
                            Id = selectedClassTime.Id,
                            StartLesson = startTime,
                            EndLesson = endTime,
                            DayWeek = ThisDayOfWeekComboBox.SelectedIndex,
                            EvenNumberedWeek = ThisParityComboBox.SelectedIndex == 1
                        };

                        ClassTimeManager manager = new ClassTimeManager();
                        bool isUpdated = manager.UpdateClassTime(newClassTime);
                        if (isUpdated)
                        {
                            ClearInputs_ClassTime();
                            (this.DataContext as ClassTimeViewModel).LoadClassTimes();
                        }
                        else
                        {
                            UpdateClassTimeError.Content = "Время занятий не было обновлено.";
                        }
                    }
                    else
                    {
                        UpdateClassTimeError.Content = "Неверный формат времени.";
                    }
                }
                else
                {
                    UpdateClassTimeError.Content = "Неверный формат времени.";
                }
            }
            else
            {
                UpdateClassTimeError.Content = "Пожалуйста, выберите время занятия для обновления.";
            }
        }

        /// <summary>
        /// On success only the grid reloads. The inputs and DeleteClassTimeError keep their
        /// contents.
        /// </summary>
        private void DeleteClassTimeButton_Click(object sender, RoutedEventArgs e)
        {
            ClassTime selectedClassTime = ClassTimeGrid.SelectedItem as ClassTime;
            if (selectedClassTime != null)
            {
                ClassTimeManager manager = new ClassTimeManager();
                bool isDeleted = manager.DeleteClassTime(selectedClassTime.Id);
                if (isDeleted)
                {
                    (this.DataContext as ClassTimeViewModel).LoadClassTimes();
                }
                else
                {
                    DeleteClassTimeError.Content = "Время занятий не было удалено.";
                }
            }
            else
            {
                DeleteClassTimeError.Content = "Пожалуйста, выберите время занятия для удаления.";
            }
        }
        /// <summary>
        /// Combos go back to index 0, not -1. After a save a day is therefore still chosen, and the
        /// required-day check in Add passes with the first day.
        /// </summary>
        private void ClearInputs_ClassTime()
        {
            ThisStartLessonTimeTextBox.Text = "";
            ThisEndLessonTimeTextBox.Text = "";
            ThisDayOfWeekComboBox.SelectedIndex = 0;
            ThisParityComboBox.SelectedIndex = 0;

        }
        /// <summary>
        /// Each of the four step handlers finds its text box by name starting from the button's
        /// parent StackPanel. FindName searches that panel's name scope, so the box need not be
        /// inside the panel itself. The button must sit directly in a StackPanel; otherwise the
        /// panel is null and the FindName call throws.
        /// </summary>
        private void IncreaseTimeStartLessonTime_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            StackPanel stackPanel = button.Parent as StackPanel;
            TextBox dateTextBox = (TextBox)stackPanel.FindName("ThisStartLessonTimeTextBox");
            AdjustTime(dateTextBox, 1);
        }

        private void DecreaseTimeStartLessonTime_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            StackPanel stackPanel = button.Parent as StackPanel;
            TextBox dateTextBox = (TextBox)stackPanel.FindName("ThisStartLessonTimeTextBox");
            AdjustTime(dateTextBox, -1);
        }
        private void IncreaseTimeEndLessonTime_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            StackPanel stackPanel = button.Parent as StackPanel;
            TextBox dateTextBox = (TextBox)stackPanel.FindName("ThisEndLessonTimeTextBox");
            AdjustTime(dateTextBox, 1);
        }

        private void DecreaseTimeEndLessonTime_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            StackPanel stackPanel = button.Parent as StackPanel;
            TextBox dateTextBox = (TextBox)stackPanel.FindName("ThisEndLessonTimeTextBox");
            AdjustTime(dateTextBox, -1);
        }

        /// <summary>
        /// Steps the text by increment minutes, parsed as a TimeSpan: "08:30" with -1 gives
        /// "08:29". Going below zero wraps to 23:59, so "00:00" minus one becomes "23:59". Going up
        /// needs no check, because 23:59 plus one is 1 day 00:00 and "hh" prints only the hours
        /// part, giving "00:00". Text that does not parse is replaced with "00:00". A null box is
        /// left alone.
        /// </summary>
        private void AdjustTime(TextBox timeTextBox, int increment)
        {
            if (timeTextBox != null)
            {
                if (TimeSpan.TryParse(timeTextBox.Text, out TimeSpan currentTime))
                {
                    currentTime = currentTime.Add(TimeSpan.FromMinutes(increment));

                    // Обработка переполнения
                    if (currentTime.TotalMinutes < 0)
                    {
                        currentTime = new TimeSpan(23, 59, 0);
                    }
                    timeTextBox.Text = currentTime.ToString(@"hh\:mm");
                }
                else
                {
                    timeTextBox.Text = "00:00";
                }
            }
        }

        /// <summary>
        /// Type is used as the type combo's index, so the combo's item order must match the stored
        /// type numbers.
        /// </summary>
        private void SubjectGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Subject selectedSubject = SubjectGrid.SelectedItem as Subject;
            if (selectedSubject != null)
            {
                ThisSubjectNameTextBox.Text = selectedSubject.Name;
                ThisSubjectTypeComboBox.SelectedIndex = selectedSubject.Type;
            }
        }
        /// <summary>
        /// Only an exactly empty name is rejected. Type is the combo's SelectedIndex, so with
        /// nothing chosen -1 is saved.
        /// </summary>
        private void AddSubjectButton_Click(object sender, RoutedEventArgs e)
        {
            if (ThisSubjectNameTextBox.Text == "")
            {
                SubjectNameError.Content = "Поле не может быть пустым";
            }
            else
            {
                Subject newSubject = new Subject();
                newSubject.Name = ThisSubjectNameTextBox.Text;
                newSubject.Type = ThisSubjectTypeComboBox.SelectedIndex;
                SubjectManager manager = new SubjectManager();
                if (manager.AddSubject(newSubject))
                {
                    SubjectNameError.Content = "";
                    ThisSubjectNameTextBox.Text = "";
                    // Resets to index 0, leaving the first type chosen for the next entry.
                    ThisSubjectTypeComboBox.SelectedIndex = 0;
                    AddSubjectError.Content = "";
                    (this.DataContext as SubjectViewModel).LoadSubjects();
                }
                else
                {
                    AddSubjectError.Content = "Предмет не был добавлен";
                }
            }
        }
        /// <summary>
        /// Same checks as Add. With no row selected, the Id stays whatever a new Subject starts
        /// with, and the manager's result decides the message.
        /// </summary>
        private void UpdateSubjectButton_Click(object sender, RoutedEventArgs e)
        {
            if (ThisSubjectNameTextBox.Text == "")
            {
                SubjectNameError.Content = "Поле не может быть пустым";
            }
            else
            {
                Subject newSubject = new Subject();
                Subject selectedSubject = SubjectGrid.SelectedItem as Subject;
                if (selectedSubject != null)
                {
                    newSubject.Id = selectedSubject.Id;
                }
                newSubject.Name = ThisSubjectNameTextBox.Text;
                newSubject.Type = ThisSubjectTypeComboBox.SelectedIndex;
                SubjectManager manager = new SubjectManager();
                if (manager.UpdateSubject(newSubject))
                {
                    SubjectNameError.Content = "";
                    ThisSubjectNameTextBox.Text = "";
                    ThisSubjectTypeComboBox.SelectedIndex = 0;
                    UpdateSubjectError.Content = "";
                    (this.DataContext as SubjectViewModel).LoadSubjects();
                }
                else
                {
                    UpdateSubjectError.Content = "Предмет не был обновлен";
                }
            }

        }
        private void DeleteSubjectButton_Click(object sender, RoutedEventArgs e)
        {
            Subject selectedSubject = SubjectGrid.SelectedItem as Subject;
            if (selectedSubject != null)
            {
                SubjectManager manager = new SubjectManager();
                if (manager.DeleteSubject(selectedSubject.Id))
                {
                    SubjectNameError.Content = "";
                    ThisSubjectNameTextBox.Text = "";
                    ThisSubjectTypeComboBox.SelectedIndex = 0;
                    DeleteSubjectError.Content = "";
                    (this.DataContext as SubjectViewModel).LoadSubjects();
                }
                else
                {
                    DeleteSubjectError.Content = "Предмет не был удален";
                }
            }
            else
            {
                   DeleteSubjectError.Content = "Пожалуйста, выберите предмет для удаления";
            }
        }

        /// <summary>
        /// Rebuilds the single edit string by joining Marking and Auditorium, the reverse of the
        /// split in Add and Update: "1" and "205" give "1205". Setting the text also fires
        /// ThisPavilionNameTextBox_TextChanged, which clears any pending warning.
        /// </summary>
        private void PavilionGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Pavilion selectedPavilion = PavilionGrid.SelectedItem as Pavilion;
            if (selectedPavilion != null)
            {
                ThisPavilionNameTextBox.Text = selectedPavilion.Marking + selectedPavilion.Auditorium;
            }
        }
        /// <summary>
        /// Clearing the message on every edit cancels a pending confirmation. After any change, an
        /// entry that is not four characters long must be confirmed with a second click again.
        /// </summary>
        private void ThisPavilionNameTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            PavilionNameError.Text = "";
        }
        /// <summary>
        /// Saves a pavilion from one text box, using a two-click confirmation for unusual lengths.
        /// Lengths below 2 are always refused.
        /// </summary>
        private void AddPavilionButton_Click(object sender, RoutedEventArgs e)
        {
            if (ThisPavilionNameTextBox.Text == "" || ThisPavilionNameTextBox.Text.Length < 2)
            {
                PavilionNameError.Text = "Поле не может быть пустым или быть меньше двух символов";
            }
            else
            {
                // On a name whose length is not 4, the first click only writes the warning into
                // PavilionNameError; the next click sees that exact text and saves. For example,
                // "1205" saves at once, while "12" needs two clicks. The test compares the full
                // string, so it must stay identical to the text written in the else branch and in
                // UpdatePavilionButton_Click.
                if (PavilionNameError.Text == "Нестандартный формат аудитории\n\n (Всего 4 символа. Первая цифра - корпус, это используется в расписании) \n Нажмите на кнопку еще раз, если вы уверены, что хотите ввести этот кабинет" || ThisPavilionNameTextBox.Text.Length == 4)
                {
                    Pavilion newPavilion = new Pavilion();
                    // The first character becomes Marking and the rest Auditorium: "1205" gives
                    // "1" and "205", and "12" gives "1" and "2". The two-character minimum above
                    // keeps Auditorium from being empty.
                    newPavilion.Marking = ThisPavilionNameTextBox.Text.Substring(0, 1);
                    newPavilion.Auditorium = ThisPavilionNameTextBox.Text.Substring(1);
                    PavilionManager manager = new PavilionManager();
                    if (manager.AddPavilion(newPavilion))
                    {
                        ThisPavilionNameTextBox.Text = "";
                        PavilionNameError.Text = "";
                        AddPavilionError.Content = "";
                        (this.DataContext as PavilionViewModel).LoadPavilions();
                    }
                    else
                    {
                        AddPavilionError.Content = "Кабинет не был добавлен";
                    }
                }
                else
                {
                    PavilionNameError.Text = "Нестандартный формат аудитории\n\n (Всего 4 символа. Первая цифра - корпус, это используется в расписании) \n Нажмите на кнопку еще раз, если вы уверены, что хотите ввести этот кабинет";
                }


            }
        }
        /// <summary>
        /// Same checks and split as Add. The warning label and text are shared, so a warning raised
        /// by Add also lets Update save on its first click. With no row selected, the Id stays
        /// whatever a new Pavilion starts with.
        /// </summary>
        private void UpdatePavilionButton_Click(object sender, RoutedEventArgs e)
        {
            if (ThisPavilionNameTextBox.Text == "" || ThisPavilionNameTextBox.Text.Length < 2)
            {
                PavilionNameError.Text = "Поле не может быть пустым или быть меньше двух символов";
            }
            else
            {
                if (PavilionNameError.Text == "Нестандартный формат аудитории\n\n (Всего 4 символа. Первая цифра - корпус, это используется в расписании) \n Нажмите на кнопку еще раз, если вы уверены, что хотите ввести этот кабинет" || ThisPavilionNameTextBox.Text.Length == 4)
                {
                    Pavilion newPavilion = new Pavilion();
                    Pavilion selectedPavilion = PavilionGrid.SelectedItem as Pavilion;
                    if (selectedPavilion != null)
                    {
                        newPavilion.Id = selectedPavilion.Id;
                    }
                    newPavilion.Marking = ThisPavilionNameTextBox.Text.Substring(0, 1);
                    newPavilion.Auditorium = ThisPavilionNameTextBox.Text.Substring(1);
                    PavilionManager manager = new PavilionManager();
                    if (manager.UpdatePavilion(newPavilion))
                    {
                        ThisPavilionNameTextBox.Text = "";
                        PavilionNameError.Text = "";
                        UpdatePavilionError.Content = "";
                        (this.DataContext as PavilionViewModel).LoadPavilions();
                    }
                    else
                    {
                        UpdatePavilionError.Content = "Кабинет не был обновлен";
                    }
                }
                else
                {
                    PavilionNameError.Text = "Нестандартный формат аудитории\n\n (Всего 4 символа. Первая цифра - корпус, это используется в расписании) \n Нажмите на кнопку еще раз, если вы уверены, что хотите ввести этот кабинет";
                }


            }

        }
        /// <summary>
        /// Deletes by the selected row's Id. On success it clears the edit box and its warning
        /// before reloading.
        /// </summary>
        private void DeletePavilionButton_Click(object sender, RoutedEventArgs e)
        {
            Pavilion selectedPavilion = PavilionGrid.SelectedItem as Pavilion;
            if (selectedPavilion != null)
            {
                PavilionManager manager = new PavilionManager();
                if (manager.DeletePavilion(selectedPavilion.Id))
                {
                    ThisPavilionNameTextBox.Text = "";
                    PavilionNameError.Text = "";
                    DeletePavilionError.Content = "";
                    (this.DataContext as PavilionViewModel).LoadPavilions();
                }
                else
                {
                    DeletePavilionError.Content = "Кабинет не был удален";
                }
            }
            else
            {
                DeletePavilionError.Content = "Пожалуйста, выберите предмет для удаления";
            }
        }
    }
}
