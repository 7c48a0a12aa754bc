/*
 * Holds the four text values for one list row and raises PropertyChanged after each one is set, so
 * a bound view refreshes that cell. ItemCollection adds notices for rows being added or removed.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Preview
{
    public class ItemForListView : INotifyPropertyChanged
    {

        private string _path, _page, _jobname, _state;

        public ItemForListView(string path, string page, string jobname, string state)
        {
            // Assigns through the setters, so each assignment raises PropertyChanged, though no
            // handler can be attached yet.
            Path = path;
            Page = page;
            JobName = jobname;
            State = state;
        }

        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                _path = value;
                // The name passed here must match the property name exactly, or a binding will not
                // see the change; the notice is raised even when the value is unchanged.
                NotifyPropertyChanged("Path");
            }
        }

        public string Page
        {
            get
            {
                return _page;
            }
            set
            {
                _page = value;
                NotifyPropertyChanged("Page");
            }
        }

        public string JobName
        {
            get
            {
                return _jobname;
            }
            set
            {
                _jobname = value;
                NotifyPropertyChanged("JobName");
            }
        }
        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                NotifyPropertyChanged("State");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String info)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
    public class ItemCollection : ObservableCollection<ItemForListView>
    { }
}
