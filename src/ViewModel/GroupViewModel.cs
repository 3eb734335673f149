/*
 * Bindable view model for a group list. The constructor fills Groups from
 * GroupManager.GetAllGroupList, and SelectedGroup holds the current pick. Both setters raise
 * PropertyChanged under their own names, so bound controls refresh.
 */
using PhysicsIxbelia.BusinessLogic.Managers;
using PhysicsIxbelia.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.OleDb;
using System.Runtime.CompilerServices;

namespace PhysicsIxbelia.ViewModel
{
    public class GroupViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<Group> groups;
        private Group selectedGroup;

        public GroupViewModel()
        {
            LoadGroups();
        }

        public ObservableCollection<Group> Groups
        {
            get => groups;
            set
            {
                groups = value;
                OnPropertyChanged();
            }
        }

        public Group SelectedGroup
        {
            get => selectedGroup;
            set
            {
                selectedGroup = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void LoadGroups()
        {
            GroupManager groupManager = new GroupManager();
            List<Group> groupList = groupManager.GetAllGroupList();

            // The collection is replaced rather than refilled, which raises a single Groups
            // change; SelectedGroup is left as it was.
            Groups = new ObservableCollection<Group>(groupList);
        }
    }
}
