/*
 * Builds domain details for this computer by resolving its domain into a field and then counting
 * principals there through a domain PrincipalContext. GetInfo returns null when no domain can be
 * resolved.
 */
using System;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using Common.Services.Interfaces;
using NLog;

namespace Common.Services
{
    public class DomainInformation
    {
        public string Name { get; set; }
        public Domain Domain { get; set; }
        public int CountOfComputers { get; set; }
    }

    public class ComputerDomainInformationService : IComputerDomainInformationService
    {
        private Domain _domain;

        /// <summary>
        /// Any failure to resolve the domain is logged and treated as no domain; on success _domain
        /// is set, which GetCountOfComputers then needs.
        /// </summary>
        private bool IsExistsDomain()
        {
            try
            {
                _domain = Domain.GetComputerDomain();
                return true;
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error(e);
                return false;
            }
        }

        /// <summary>
        /// The value is the number of user-account principals the search returns in the domain;
        /// context and searcher are disposed after counting.
        /// </summary>
        private int GetCountOfComputers()
        {
            using (var principalContext = new PrincipalContext(ContextType.Domain, _domain.Name))
                using (var searcher = new PrincipalSearcher(new UserPrincipal(principalContext)))
                    return searcher.FindAll().Count();
        }

        public DomainInformation GetInfo()
        {
            return !IsExistsDomain()
                ? null
                : new DomainInformation
                    {
                        CountOfComputers = GetCountOfComputers(),
                        Domain = _domain,
                        Name = _domain.Name
                    };
        }
    }
}
