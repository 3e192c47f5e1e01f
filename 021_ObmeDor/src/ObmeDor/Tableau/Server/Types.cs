/*
 * Holds the immutable value types of the Tableau Server REST client. These are typed wrappers for
 * site and project names and ids, connection and sign-in records, published content and job
 * records, and the job query options. CreatedAtOp, JobsFilter and JobsOrderBy are closed case
 * hierarchies whose private base constructors allow only their nested cases. Code such as
 * Jobs.filterExpression can therefore cast, or switch on Tag, without meeting an unknown case.
 * Every class is serializable, and no property has a setter.
 */
using System;
using Microsoft.FSharp.Core;
using Pelvazo.Primitives;

namespace ObmeDor.Tableau.Server
{
    /// <summary>
    /// Content URL of a site ("" is the default site); sent as the site's contentUrl at sign-in.
    /// </summary>
    [Serializable]
    public sealed class SiteName : TypedString
    {
        public SiteName(string value) : base(value) { }
    }

    /// <summary>
    /// Separate wrapper types for each name and id let the compiler reject a project id where a
    /// site id is expected.
    /// </summary>
    [Serializable]
    public sealed class SiteId : TypedGuid
    {
        public SiteId(Guid value) : base(value) { }
    }

    [Serializable]
    public sealed class ProjectName : TypedString
    {
        public ProjectName(string value) : base(value) { }
    }

    [Serializable]
    public sealed class ProjectId : TypedGuid
    {
        public ProjectId(Guid value) : base(value) { }
    }

    /// <summary>
    /// The Tableau Server a model publishes to, with the site to sign in to.
    /// </summary>
    [Serializable]
    public sealed class TableauServerConnection
    {
        /// <summary>
        /// The values are stored as given, with no checks.
        /// </summary>
        public TableauServerConnection(string server, string username, string password, SiteName siteName)
        {
            Server = server;
            Username = username;
            Password = password;
            SiteName = siteName;
        }

        public string Server { get; }
        public string Username { get; }
        public string Password { get; }
        public SiteName SiteName { get; }
    }

    [Serializable]
    public sealed class Site
    {
        public Site(SiteId id, SiteName name, string contentUrl)
        {
            Id = id;
            Name = name;
            ContentUrl = contentUrl;
        }

        public SiteId Id { get; }
        public SiteName Name { get; }
        public string ContentUrl { get; }
    }

    [Serializable]
    public sealed class Project
    {
        /// <summary>
        /// Backing fields read by Id and Name; both are set once in the constructor.
        /// </summary>
        internal readonly ProjectId vf;
        internal readonly ProjectName vg;

        public Project(ProjectId id, ProjectName name)
        {
            vf = id;
            vg = name;
        }

        public ProjectId Id => vf;
        public ProjectName Name => vg;
    }

    /// <summary>
    /// Result of a REST sign-in: the server root actually used (after redirects), the session
    /// token and the signed-in site's id.
    /// </summary>
    [Serializable]
    public sealed class AuthSignInResponse
    {
        /// <summary>
        /// vk, vl and vm back Url, Token and SiteId, in that order.
        /// </summary>
        internal readonly string vk;
        internal readonly string vl;
        internal readonly Guid vm;

        public AuthSignInResponse(string url, string token, Guid siteId)
        {
            vk = url;
            vl = token;
            vm = siteId;
        }

        public string Url => vk;
        public string Token => vl;
        public Guid SiteId => vm;
    }

    /// <summary>
    /// A published data source as the REST API reports it; ContentUrl is its repository id.
    /// </summary>
    [Serializable]
    public sealed class DatasourceInfo
    {
        /// <summary>
        /// uz, va and vb back Id, ContentUrl and Name.
        /// </summary>
        internal readonly Guid uz;
        internal readonly RepositoryId va;
        internal readonly string vb;

        public DatasourceInfo(Guid id, RepositoryId contentUrl, string name)
        {
            uz = id;
            va = contentUrl;
            vb = name;
        }

        public Guid Id => uz;
        public RepositoryId ContentUrl => va;
        public string Name => vb;
    }

    [Serializable]
    public sealed class PushedWorkbook
    {
        public PushedWorkbook(Guid id, RepositoryId repositoryId, string name)
        {
            Id = id;
            RepositoryId = repositoryId;
            Name = name;
        }

        public Guid Id { get; }
        public RepositoryId RepositoryId { get; }
        public string Name { get; }
    }

    /// <summary>
    /// Has the same shape as PushedWorkbook. PublishDataSource fills it from the reply's id,
    /// contentUrl and name.
    /// </summary>
    [Serializable]
    public sealed class PushedDatasource
    {
        public PushedDatasource(Guid id, RepositoryId repositoryId, string name)
        {
            Id = id;
            RepositoryId = repositoryId;
            Name = name;
        }

        public Guid Id { get; }
        public RepositoryId RepositoryId { get; }
        public string Name { get; }
    }

    /// <summary>
    /// One row of the site's job list.
    /// </summary>
    [Serializable]
    public sealed class JobSummary
    {
        /// <summary>
        /// vn and vo back Id and CreatedAt. Jobs.parseJobs fills both from required attributes.
        /// </summary>
        internal readonly Guid vn;
        internal readonly System.DateTimeOffset vo;

        public JobSummary(Guid id, System.DateTimeOffset createdAt)
        {
            vn = id;
            vo = createdAt;
        }

        public Guid Id => vn;
        public System.DateTimeOffset CreatedAt => vo;
    }

    /// <summary>
    /// Details of an extract refresh job: its id, the data source it refreshes and its progress
    /// (100 when finished).
    /// </summary>
    [Serializable]
    public sealed class Job
    {
        /// <summary>
        /// vp, vq and vr back Id, DatasourceId and Progress. As filled by Jobs.parseJob,
        /// DatasourceId is Guid.Empty for a job with no extract refresh, and Progress is 0 when the
        /// reply has none.
        /// </summary>
        internal readonly Guid vp;
        internal readonly Guid vq;
        internal readonly int vr;

        public Job(Guid id, Guid datasourceId, int progress)
        {
            vp = id;
            vq = datasourceId;
            vr = progress;
        }

        public Guid Id => vp;
        public Guid DatasourceId => vq;
        public int Progress => vr;
    }

    /// <summary>
    /// Jobs.sortExpression writes Desc as desc and every other value as asc.
    /// </summary>
    public enum SortBy
    {
        Asc = 0,
        Desc = 1
    }

    /// <summary>
    /// Comparison of a job's createdAt with a moment (the REST filter operators eq, gt, gte, lt,
    /// lte).
    /// </summary>
    [Serializable]
    public abstract class CreatedAtOp
    {
        /// <summary>
        /// Private, so only the nested cases below can derive, which keeps the set of cases closed.
        /// </summary>
        private CreatedAtOp(System.DateTimeOffset item)
        {
            this.item = item;
        }

        internal readonly System.DateTimeOffset item;

        /// <summary>
        /// The case number runs from 0 for Eq to 4 for Lte. Jobs.filterExpression maps it to the
        /// operator name.
        /// </summary>
        public abstract int Tag { get; }

        public System.DateTimeOffset Item => item;

        /// <summary>
        /// Gt is the only case with a public factory; the other cases' constructors are internal to
        /// the assembly.
        /// </summary>
        public static CreatedAtOp NewGt(System.DateTimeOffset item) => new Gt(item);

        /// <summary>
        /// Two ops are equal when their cases and moments match. DateTimeOffset equality compares
        /// instants, so the same moment at different offsets counts as equal.
        /// </summary>
        public override bool Equals(object obj) =>
            obj is CreatedAtOp other && other.Tag == Tag && other.item.Equals(item);

        public override int GetHashCode() =>
            Combinators.CreatedAtOpHashing.ComputeHash(LanguagePrimitives.GenericEqualityComparer, this, null);

        public sealed class Eq : CreatedAtOp { internal Eq(System.DateTimeOffset item) : base(item) { } public override int Tag => 0; }
        public sealed class Gt : CreatedAtOp { internal Gt(System.DateTimeOffset item) : base(item) { } public override int Tag => 1; }
        public sealed class Gte : CreatedAtOp { internal Gte(System.DateTimeOffset item) : base(item) { } public override int Tag => 2; }
        public sealed class Lt : CreatedAtOp { internal Lt(System.DateTimeOffset item) : base(item) { } public override int Tag => 3; }
        public sealed class Lte : CreatedAtOp { internal Lte(System.DateTimeOffset item) : base(item) { } public override int Tag => 4; }
    }

    [Serializable]
    public abstract class JobsFilter
    {
        /// <summary>
        /// The private constructor makes CreatedAt the only possible case, which
        /// Jobs.filterExpression relies on when it casts.
        /// </summary>
        private JobsFilter() { }

        public static JobsFilter NewCreatedAt(CreatedAtOp item) => new CreatedAt(item);

        public sealed class CreatedAt : JobsFilter
        {
            internal CreatedAt(CreatedAtOp item) { this.item = item; }
            internal readonly CreatedAtOp item;
            public CreatedAtOp Item => item;
        }
    }

    [Serializable]
    public abstract class JobsOrderBy
    {
        /// <summary>
        /// Private as well, so CreatedAt is the only ordering case, which Jobs.sortExpression
        /// relies on when it casts.
        /// </summary>
        private JobsOrderBy() { }

        public static JobsOrderBy NewCreatedAt(SortBy item) => new CreatedAt(item);

        public sealed class CreatedAt : JobsOrderBy
        {
            internal CreatedAt(SortBy item) { this.item = item; }
            internal readonly SortBy item;
            public SortBy Item => item;
        }
    }
}
