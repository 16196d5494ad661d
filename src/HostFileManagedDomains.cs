/*
 * Builds by hand a two-table DataSet: domains keyed by name with a priority, and options keyed by
 * domain and alternative name together with an IP. Each table overrides row creation, so NewRow,
 * Rows.Find and Select hand back its typed row class. Those rows read and write through column
 * objects their table keeps. No relation links the tables; an option belongs to a domain only
 * through the shared domain-name text.
 */
using System;
using System.Data;

namespace HostFileChangerEnhanced
{
    /// <summary>
    /// Typed DataSet behind managedDomains.xml: the managed domains, and the alternative name and
    /// IP of each of their options.
    /// </summary>
    public class HostFileManagedDomains : DataSet
    {
        public HostFileManagedDomains()
        {
            // DataSetName becomes the root element name when the set is written as XML.
            DataSetName = "HostFileManagedDomains";
            domainsToManage = new domainsToManageDataTable();
            domainOptions = new domainOptionsDataTable();
            // Each table name becomes the element name of its rows in XML, which is how ReadXml
            // maps saved rows back to these tables.
            Tables.Add(domainsToManage);
            Tables.Add(domainOptions);
        }

        public domainsToManageDataTable domainsToManage { get; private set; }

        public domainOptionsDataTable domainOptions { get; private set; }

        public class domainsToManageDataTable : DataTable
        {
            internal readonly DataColumn c_PriorityOrderColumn;
            internal readonly DataColumn c_DomainNameColumn;

            public domainsToManageDataTable() : base("domainsToManage")
            {
                c_PriorityOrderColumn = Columns.Add("c_PriorityOrder", typeof(int));
                c_DomainNameColumn = Columns.Add("c_DomainName", typeof(string));
                // Keying on the name alone makes domain names unique: adding a second row with the
                // same name throws ConstraintException. The key follows the set's CaseSensitive,
                // false by default, so names that differ only in case collide.
                PrimaryKey = new DataColumn[] { c_DomainNameColumn };
            }

            /// <summary>
            /// NewRow only builds a detached row through NewRowFromBuilder; the row joins the table
            /// when it is passed to Rows.Add.
            /// </summary>
            public domainsToManageRow NewdomainsToManageRow() { return (domainsToManageRow)NewRow(); }

            public domainsToManageRow FindByc_DomainName(string c_DomainName)
            {
                // Rows.Find searches the primary key and returns null when no row has that name,
                // so callers must check for null.
                return (domainsToManageRow)Rows.Find(c_DomainName);
            }

            // Both overrides make the table's rows, and so the arrays that Select returns, typed.
            protected override Type GetRowType() { return typeof(domainsToManageRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new domainsToManageRow(builder); }
        }

        public class domainOptionsDataTable : DataTable
        {
            public readonly DataColumn c_DomainNameColumn;
            internal readonly DataColumn c_AlternateNameColumn;
            internal readonly DataColumn c_AlternateIpColumn;

            public domainOptionsDataTable() : base("domainOptions")
            {
                c_DomainNameColumn = Columns.Add("c_DomainName", typeof(string));
                c_AlternateNameColumn = Columns.Add("c_AlternateName", typeof(string));
                c_AlternateIpColumn = Columns.Add("c_AlternateIp", typeof(string));
                // The key is the pair, so a domain may have many options but each alternative name
                // only once; the same name under two domains is allowed.
                PrimaryKey = new DataColumn[] { c_DomainNameColumn, c_AlternateNameColumn };
            }

            public domainOptionsRow NewdomainOptionsRow() { return (domainOptionsRow)NewRow(); }

            public domainOptionsRow FindByc_DomainNamec_AlternateName(string c_DomainName, string c_AlternateName)
            {
                // The values must follow key-column order: domain first, then alternative name.
                return (domainOptionsRow)Rows.Find(new object[] { c_DomainName, c_AlternateName });
            }

            protected override Type GetRowType() { return typeof(domainOptionsRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new domainOptionsRow(builder); }
        }

        public class domainsToManageRow : DataRow
        {
            private readonly domainsToManageDataTable tabledomainsToManage;

            internal domainsToManageRow(DataRowBuilder builder) : base(builder)
            {
                // Cached once so each property reaches its column without a lookup by name.
                tabledomainsToManage = (domainsToManageDataTable)Table;
            }

            public int c_PriorityOrder
            {
                // The cast throws InvalidCastException while the cell is DBNull, as on a new row
                // whose priority was never set.
                get { return (int)this[tabledomainsToManage.c_PriorityOrderColumn]; }
                set { this[tabledomainsToManage.c_PriorityOrderColumn] = value; }
            }

            public string c_DomainName
            {
                get { return (string)this[tabledomainsToManage.c_DomainNameColumn]; }
                set { this[tabledomainsToManage.c_DomainNameColumn] = value; }
            }
        }

        public class domainOptionsRow : DataRow
        {
            private readonly domainOptionsDataTable tabledomainOptions;

            internal domainOptionsRow(DataRowBuilder builder) : base(builder)
            {
                tabledomainOptions = (domainOptionsDataTable)Table;
            }

            public string c_DomainName
            {
                get { return (string)this[tabledomainOptions.c_DomainNameColumn]; }
                set { this[tabledomainOptions.c_DomainNameColumn] = value; }
            }

            public string c_AlternateName
            {
                get { return (string)this[tabledomainOptions.c_AlternateNameColumn]; }
                set { this[tabledomainOptions.c_AlternateNameColumn] = value; }
            }

            public string c_AlternateIp
            {
                // c_AlternateIp is not a key column, so it may hold DBNull, and reading it then
                // throws InvalidCastException.
                get { return (string)this[tabledomainOptions.c_AlternateIpColumn]; }
                set { this[tabledomainOptions.c_AlternateIpColumn] = value; }
            }
        }
    }
}
