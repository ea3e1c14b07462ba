/*
 * Passes queries and updates through to repositories that are resolved from Autofac on each call.
 * The query methods forward raw SQL unchanged, and the update methods apply each list item in turn
 * through the matching repository.
 */
using Com.Common;
using Com.Sorting.Domain;
using Com.Sorting.IService;
using System;
using System.Collections.Generic;

namespace Com.Sorting.Service
{
    public class QueryService : IQueryService
    {
        public System.Data.DataTable CommonQuery<T>(string sql, T t) where T:class
        {
            var dal = AutofacHelper.Create<IQueryRepo>();
            return dal.CommonQuery(sql, t);
        }

        public System.Data.DataTable CommonQuery(string sql)
        {
            var dal = AutofacHelper.Create<IQueryRepo>();
            return dal.CommonQuery(sql);
        }

        public List<T> CommonQueryList<T>(string sql) where T : class, new()
        {
            var dal = AutofacHelper.Create<IQueryRepo>();
            return dal.CommonQueryList<T>(sql);
        }

        public object CommonQueryScalar(string sql)
        {
            var dal = AutofacHelper.Create<IQueryRepo>();
            return dal.CommonQueryScalar(sql);
        }

        public bool UpdateTaskMas(List<TaskMasVM> vms)
        {
            // Every item is written in order, but only the last write's result is returned, so an
            // earlier failure is not reported, and an empty list returns false. The other update
            // methods work the same way.
            bool isSuc = false;
            var dal = AutofacHelper.Create<IOrderRepo>();
            foreach (var vm in vms)
                isSuc = dal.UpdateOrder(vm.id, Convert.ToInt32(vm.state));
           
            return isSuc;
        }

        public bool UpdateTagInfo(List<TagInfoVM> vms)
        {
            bool isSuc = false;
            var dal = AutofacHelper.Create<ITagRepo>();
            foreach (var vm in vms)
                isSuc = dal.UpdateTag(vm.id, Convert.ToInt32(vm.state));

            return isSuc;
        }
      
        public bool UpdateProduct(List<ProductVM> vms)
        {
            bool isSuc = false;
            var dal = AutofacHelper.Create<IProductRepo>();
            foreach (var vm in vms)
                isSuc = dal.UpdateProduct(vm.id, vm.productWidth, vm.productHeight, vm.productLength);

            return isSuc;
        }

        public bool UpdatePackageMas(List<PackageVm> vms)
        {
            bool isSuc = false;
            var dal = AutofacHelper.Create<IPackageRepo>();
            foreach (var vm in vms)
                isSuc = dal.UpdateState(new Domain.PackageMas { id = vm.id, state = Convert.ToInt32(vm.state), sequence = vm.sequence });

            return isSuc;
        }

    }
}
