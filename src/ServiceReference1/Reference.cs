namespace SilverlightApplication1.ServiceReference1 {
    using System.Data.Services.Common;
    
    /// <summary>
    /// There are no comments for MyTable in the schema.
    /// </summary>
    [DataServiceKeyAttribute("ID")]
    public class MyTable : global::System.ComponentModel.INotifyPropertyChanged {
        #region Factory Method
        
        /// <summary>
        /// Create a new MyTable object.
        /// </summary>
        /// <param name="ID">Initial value of the ID property.</param>
        public static MyTable CreateMyTable(int ID) {
            MyTable myTable = new MyTable();
            // ID is the entity key declared by DataServiceKey, so the factory sets it up front.
            myTable.ID = ID;
            return myTable;
        }
        #endregion
        #region Primitive Properties
        /// <summary>
        /// There are no comments for Property ID in the schema.
        /// </summary>
        public int ID {
            get {
                return this._ID;
            }
            set {
                // The setter raises PropertyChanged on every assignment, even of an equal value;
                // this is what drives the page's save on edit.
                this._ID = value;
                this.OnIDChanged();
            }
        }
        private int _ID;
        private void OnIDChanged() {
            this.OnPropertyChanged("ID");
        }
        
        /// <summary>
        /// There are no comments for Property Name in the schema.
        /// </summary>
        public string Name {
            get {
                return this._Name;
            }
            set {
                this._Name = value;
                this.OnNameChanged();
            }
        }
        private string _Name;
        private void OnNameChanged() {
            this.OnPropertyChanged("Name");
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the property that changed</param>
        private void OnPropertyChanged(string propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
    /// <summary>
    /// class MyDatabaseEntities
    /// </summary>
    public class MyDatabaseEntities : global::System.Data.Services.Client.DataServiceContext {
        private global::System.Data.Services.Client.DataServiceQuery<MyTable> _MyTable;
        
        /// <summary>
        /// Initialize a new MyDatabaseEntities object.
        /// </summary>
        public MyDatabaseEntities(global::System.Uri serviceRoot) : 
                base(serviceRoot) {
                    // These resolvers translate between the client namespace and the server schema
                    // namespace when reading and writing entries.
                    this.ResolveName = new global::System.Func<global::System.Type, string>(this.ResolveNameFromType);
                    this.ResolveType = new global::System.Func<string, global::System.Type>(this.ResolveTypeFromName);
        }
        
        /// <summary>
        /// Since the namespace configured for this service reference
        /// in Visual Studio is different from the one indicated in the
        /// server schema, use type-mappers to map between the two.
        /// </summary>
        protected global::System.Type ResolveTypeFromName(string typeName) {
            if (typeName.StartsWith("MyDatabaseModel", global::System.StringComparison.Ordinal)) {
                // "MyDatabaseModel" is 15 characters, so Substring(15) keeps the dot and type
                // name: "MyDatabaseModel.MyTable" becomes
                // "SilverlightApplication1.ServiceReference1.MyTable". Passing true makes a
                // missing type throw instead of returning null.
                return this.GetType().Assembly.GetType(string.Concat("SilverlightApplication1.ServiceReference1", typeName.Substring(15)), true);
            }
            // Names without the "MyDatabaseModel" prefix are not mapped here.
            return null;
        }
        
        /// <summary>
        /// Since the namespace configured for this service reference
        /// in Visual Studio is different from the one indicated in the
        /// server schema, use type-mappers to map between the two.
        /// </summary>
        protected string ResolveNameFromType(global::System.Type clientType) {
            if (clientType.Namespace.Equals("SilverlightApplication1.ServiceReference1", global::System.StringComparison.Ordinal)) {
                // For example, MyTable maps to "MyDatabaseModel.MyTable"; types in other
                // namespaces return null.
                return string.Concat("MyDatabaseModel.", clientType.Name);
            }
            return null;
        }
        
        /// <summary>
        /// There are no comments for MyTable in the schema.
        /// </summary>
        public global::System.Data.Services.Client.DataServiceQuery<MyTable> MyTable {
            get {
                // The query object is created on first access and reused afterwards.
                if ((this._MyTable == null)) {
                    this._MyTable = base.CreateQuery<MyTable>("MyTable");
                }
                return this._MyTable;
            }
        }
        
        /// <summary>
        /// There are no comments for MyTable in the schema.
        /// </summary>
        public void AddToMyTable(MyTable myTable) {
            // "MyTable" is the entity set name; the page passes the same name to AddObject and
            // CreateQuery.
            base.AddObject("MyTable", myTable);
        }
    }
}
