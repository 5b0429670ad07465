/*
 * Hands Web API the objects it asks for from one Ninject kernel, which the constructor creates and
 * fills through AddBindings. GetService uses TryGet, so a type the kernel cannot resolve comes
 * back as null rather than throwing. GetServices returns at most one object. BeginScope returns
 * this same resolver, so every request shares the one kernel.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Infrastructure.Repository;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http.Dependencies;

namespace GalnoVo.Dependency.DI
{
    /// <summary>
    /// The Web API dependency resolver: controllers get their repositories through their
    /// constructors from the Ninject kernel and the bindings below.
    /// </summary>
    public class NinjectResolver : IDependencyResolver
    {
        private readonly IKernel kernel;

        public NinjectResolver()
        {
            kernel = new StandardKernel();
            AddBindings(kernel);
        }

        /// <summary>
        /// Static and given the kernel as a parameter, so the same bindings can be put on any
        /// kernel. With no scope set, Ninject creates a new repository on each resolve.
        /// </summary>
        public static void AddBindings(IKernel kernel)
        {
            kernel.Bind<ITokenRepository>().To<TokenRepository>();
            kernel.Bind<ILoginRepository>().To<LoginRepository>();
            kernel.Bind<ISearchRepository>().To<SearchRepository>();
            kernel.Bind<ISignUpRepository>().To<SignUpRepository>();
            kernel.Bind<ISignUpV1Repository>().To<SignUpV1Repository>();
            kernel.Bind<IUserPost>().To<UserPostRepository>();
            kernel.Bind<IUserPostComment>().To<UserPostCommentRepository>();
            kernel.Bind<IUserProfile>().To<UserProfileRepository>();
            kernel.Bind<IAccountSetting>().To<AccountSettingRepository>();
            kernel.Bind<IReportUser>().To<ReportUserRepository>();
            kernel.Bind<IUserFeedback>().To<UserFeedbackRepository>();
        }

        public object GetService(Type serviceType)
        {
            return kernel.TryGet(serviceType);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            object service = GetService(serviceType);
            // An unresolved type gives an empty sequence instead of one null entry.
            return service == null ? Enumerable.Empty<object>() : new[] { service };
        }

        public IDependencyScope BeginScope()
        {
            return this;
        }

        public void Dispose()
        {
        }
    }
}
