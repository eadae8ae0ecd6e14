/*
 * Runs the client's load, add, edit and delete jobs through MyDatabaseEntities against an
 * in-process DataService. xUnit builds a new instance per test, so each test gets a fresh service
 * with empty Rows on its own port, closed by Dispose. Each test seeds Rows directly, acts through
 * one context, then checks with a new context so results come from the service.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MyTableDataService;
using SilverlightApplication1.ServiceReference1;
using Xunit;

namespace SilverlightApplication1.Tests
{
    // The page's data jobs, made as MyDataContext makes them, against the data service stand-in.
    public class DataJobTests : IDisposable
    {
        readonly DataService service;
        readonly Uri serviceRoot;

        public DataJobTests()
        {
            // Binding port 0 lets the OS pick a free loopback port; the probe stops at once so the
            // listener can take that port number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            this.service = new DataService("http://localhost:" + port + "/", ".");
            this.service.Start();
            this.serviceRoot = new Uri("http://localhost:" + port + "/MyTableDataService.svc");
        }

        public void Dispose()
        {
            this.service.Stop();
        }

        MyDatabaseEntities NewContext()
        {
            return new MyDatabaseEntities(this.serviceRoot);
        }

        static MyTable[] Load(MyDatabaseEntities context)
        {
            var query = context.CreateQuery<MyTable>("MyTable");
            // EndExecute blocks until the asynchronous GET finishes, so Load returns rows
            // synchronously.
            return query.EndExecute(query.BeginExecute(null, null)).ToArray();
        }

        static void Save(MyDatabaseEntities context)
        {
            context.EndSaveChanges(context.BeginSaveChanges(null, null));
        }

        [Fact]
        public void LoadReadsStoredRows()
        {
            this.service.Rows[1] = "first";
            this.service.Rows[2] = null;
            var rows = Load(NewContext());
            Assert.Equal(new[] { 1, 2 }, rows.Select(row => row.ID));
            Assert.Equal(new[] { "first", null }, rows.Select(row => row.Name));
        }

        [Fact]
        public void AddSavesRowAndTakesServiceId()
        {
            this.service.Rows[4] = "old";
            var context = NewContext();
            var added = MyTable.CreateMyTable(0);
            added.Name = "new";
            context.AddObject("MyTable", added);
            Save(context);
            // The service picks 5 as the largest key 4 plus one; the client copies that ID from
            // the 201 response entry into the added object.
            Assert.Equal(5, added.ID);
            Assert.Equal("new", Load(NewContext()).Single(row => row.ID == 5).Name);
        }

        [Fact]
        public void EditSavesChangedName()
        {
            this.service.Rows[1] = "before";
            var context = NewContext();
            var row = Load(context).Single();
            row.Name = "after";
            // UpdateObject marks the tracked row modified, so SaveChanges sends it to its edit
            // link MyTable(1), which the service handles as MERGE or PUT alike.
            context.UpdateObject(row);
            Save(context);
            Assert.Equal("after", Load(NewContext()).Single().Name);
        }

        [Fact]
        public void DeleteRemovesRow()
        {
            this.service.Rows[1] = "keep";
            this.service.Rows[2] = "drop";
            var context = NewContext();
            context.DeleteObject(Load(context).Single(row => row.ID == 2));
            Save(context);
            Assert.Equal(new[] { 1 }, Load(NewContext()).Select(row => row.ID));
        }
    }
}
