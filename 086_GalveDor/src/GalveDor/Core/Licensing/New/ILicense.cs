/*
 * Read side of the JSON-form license. It covers a contract term start and an optional end, server
 * name patterns, a publisher, excluded and partner emails, and string lists for features,
 * solutions, per-solution modules, data sources and content groups. It also has nullable count,
 * size and hour limits. Only Publisher, the two email lists and EnableEditingSolution are settable
 * through this interface.
 */
using System;
using System.Collections.Generic;
using NodaTime;

namespace GalveDor.Core.Licensing.New
{
    public interface ILicense
    {
        Guid LicenseKey { get; }

        LocalDate ContractTermStartDate { get; }

        LocalDate? ContractTermEndDate { get;  }

        PublisherInfo Publisher { get; set; }

        string ServerNamesRegex { get; }

        string SandboxServerNamesRegex { get; }

        IEnumerable<string> EmailsExcludedFromLicense { get; set; }

        bool AllowTestContent { get; }

        IEnumerable<string> PartnerEmailDomains { get; set; }

        IEnumerable<string> Features { get; }

        IEnumerable<string> Solutions { get; }

        IDictionary<string, IEnumerable<string>> SolutionModules { get; }

        IEnumerable<string> DataSources { get; }

        IEnumerable<string> AvailableContentGroups { get; }

        int? DesignersCount { get; }

        int? ConsumersCount { get; }

        int? PartnersCount { get;  }

        int? WarehouseSizeMb { get;  }

        int? ProcessingTimeHours { get;  }

        int? DataSourcesCount { get;  }

        int? DataSourceCompaniesCount { get;  }

        EnableEditingSolution EnableEditingSolution { get; set; }
    }
}
