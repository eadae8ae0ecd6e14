/*
 * A Silverlight page shows a grid and a context menu over a MyDataContext, whose Data collection
 * is read from a relative data service on first access and kept in sync with it. The Add menu item
 * starts an insert in the grid. The Delete menu item removes the clicked row's item from the
 * grid's item source, and opening the menu selects that row. Once the initial rows have loaded,
 * edits, adds and removes in Data are recorded on the service context, and each one triggers an
 * asynchronous save whose errors appear in a message box.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows;
using Telerik.Windows.Data;
using System.Collections.Specialized;
using SilverlightApplication1.ServiceReference1;

namespace SilverlightApplication1
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
            this.DataContext = new MyDataContext();
        }
        private void RadContextMenu_ItemClick(object sender, RadRoutedEventArgs e)
        {
            var radContextMenu = (Telerik.Windows.Controls.RadContextMenu)sender;
            var radMenuItem = e.OriginalSource as Telerik.Windows.Controls.RadMenuItem;
            if (radMenuItem != null)
            {
                string header = Convert.ToString(radMenuItem.Header);
                // Menu items are told apart only by header text, so a header other than these two
                // strings does nothing.
                switch (header)
                {
                    case "Add":
                        RadGridView1.BeginInsert();
                        break;
                    case "Delete":
                        // GetClickedElement returns null when the click was not on a row, such as
                        // on the header, and Delete then does nothing.
                        Telerik.Windows.Controls.GridView.GridViewRow row = radContextMenu.GetClickedElement<Telerik.Windows.Controls.GridView.GridViewRow>();
                        if (row != null)
                        {
                            ((System.Collections.IList)RadGridView1.ItemsSource).Remove(row.DataContext);
                        }
                        break;
                }
            }
        }
        private void RadContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            Telerik.Windows.Controls.RadContextMenu context = (Telerik.Windows.Controls.RadContextMenu)sender;
            Telerik.Windows.Controls.GridView.GridViewRow row = context.GetClickedElement<Telerik.Windows.Controls.GridView.GridViewRow>();
            if (row != null)
            {
                // Makes the right-clicked row selected and current, so it is the highlighted row
                // while the menu is open.
                row.IsSelected = row.IsCurrent = true;
            }
        }
    }

    public class MyDataContext
    {
        MyDatabaseEntities context = new MyDatabaseEntities(
     new Uri("MyTableDataService.svc", UriKind.Relative));

        private ObservableItemCollection<MyTable> _Data;
        public ObservableItemCollection<MyTable> Data
        {
            get
            {
                // The first read returns an empty collection at once, and the query callback fills
                // it later.
                if (this._Data == null)
                {
                    this._Data = new ObservableItemCollection<MyTable>();
                    var query = context.CreateQuery<MyTable>("MyTable");
                    query.BeginExecute(asyncResult =>
                    {
                        query.EndExecute(asyncResult).ToList().ForEach(this._Data.Add);
                        // The handlers are attached only after the loaded rows are added, so
                        // loading does not send those rows back to the service as new objects.
                        this._Data.ItemChanged += ItemChanged;
                        this._Data.CollectionChanged += CollectionChanged;
                    }, null);
                }
                return this._Data;
            }
        }

        private void ItemChanged(object sender, ItemChangedEventArgs<MyTable> e)
        {
            this.context.UpdateObject(e.Item);
            Update();
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are forwarded to the service; any other action, such as Reset,
            // is ignored.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                this.context.AddObject("MyTable", e.NewItems.OfType<MyTable>().FirstOrDefault());
                Update();
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                this.context.DeleteObject(e.OldItems.OfType<MyTable>().FirstOrDefault());
                Update();
            }
        }

        private void Update()
        {
            try
            {
                // The save callback may run off the UI thread, so its error is marshalled through
                // the dispatcher before the message box is shown.
                this.context.BeginSaveChanges((asyncResult) =>
                {
                    try { this.context.EndSaveChanges(asyncResult); }
                    catch (Exception ex) { Deployment.Current.Dispatcher.BeginInvoke(() => MessageBox.Show(ex.Message)); }
                }, null);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

    }
}
