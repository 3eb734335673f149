/*
 * Bindable view model for rooms. The constructor loads them through PavilionManager into
 * Pavilions, and SelectedPavilion holds the current pick. Auditorium exposes the picked room's
 * auditorium text for editing; it has no field of its own and reads and writes through
 * SelectedPavilion.
 */
using PhysicsIxbelia.BusinessLogic.Managers;
using PhysicsIxbelia.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PhysicsIxbelia.ViewModel
{
    public class PavilionViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<Pavilion> pavilions;
        private Pavilion selectedPavilion;

        public PavilionViewModel()
        {
            LoadPavilions();
        }

        public ObservableCollection<Pavilion> Pavilions
        {
            get => pavilions;
            set
            {
                pavilions = value;
                OnPropertyChanged();
            }
        }

        public Pavilion SelectedPavilion
        {
            get => selectedPavilion;
            set
            {
                selectedPavilion = value;
                OnPropertyChanged();
                // Auditorium reads through the selection, so a field bound to it shows the new one.
                OnPropertyChanged(nameof(Auditorium));
            }
        }

        public string Auditorium
        {
            get => SelectedPavilion?.Auditorium;
            set
            {
                // With no room selected, a set is dropped and no change is raised, and the getter
                // returns null.
                if (SelectedPavilion != null)
                {
                    // Writes into the selected Pavilion object itself; Pavilion raises no change
                    // of its own, so only bindings to this Auditorium property are told.
                    SelectedPavilion.Auditorium = value;
                    OnPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void LoadPavilions()
        {
            PavilionManager pavilionManager = new PavilionManager();
            List<Pavilion> pavilionList = pavilionManager.GetAllPavilionList();

            Pavilions = new ObservableCollection<Pavilion>(pavilionList);
        }
    }

}
