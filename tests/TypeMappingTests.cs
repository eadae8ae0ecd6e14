/*
 * Checks the context's mapping both ways between server type MyDatabaseModel.MyTable and client
 * class MyTable, with null for anything else; the context is only constructed, never sending
 * requests.
 */
using System;
using SilverlightApplication1.ServiceReference1;
using Xunit;

namespace SilverlightApplication1.Tests
{
    // The resolvers that the client calls while it reads (ResolveType) and writes (ResolveName) entries.
    public class TypeMappingTests
    {
        readonly MyDatabaseEntities context = new MyDatabaseEntities(new Uri("http://localhost/MyTableDataService.svc"));

        [Fact]
        public void ServerTypeNameResolvesToClientType()
        {
            Assert.Equal(typeof(MyTable), this.context.ResolveType("MyDatabaseModel.MyTable"));
            // Only the full namespaced name matches; the same class name under another namespace
            // gives null.
            Assert.Null(this.context.ResolveType("OtherModel.MyTable"));
        }

        [Fact]
        public void ClientTypeResolvesToServerTypeName()
        {
            Assert.Equal("MyDatabaseModel.MyTable", this.context.ResolveName(typeof(MyTable)));
            Assert.Null(this.context.ResolveName(typeof(TypeMappingTests)));
        }
    }
}
