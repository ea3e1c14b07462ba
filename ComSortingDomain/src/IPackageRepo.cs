/*
 * Package repository: gets the next package number after a finished one, loads a package's masters
 * and details, and updates state.
 */
using System.Collections.Generic;

namespace Com.Sorting.Domain
{
    public interface IPackageRepo
    {
        int GetNextPackageNo(int finishNo);

        List<PackageMas> GetListByPackageNo(int packageNo);

        List<packageDet> GetPackageDet(string packageMasId);
        
        bool UpdateState(PackageMas entity);
    }
}
