using System;

namespace Talrono.Eazfuscator.NET.Deployment
{
    /// <summary>
    /// Tells about the installed product.
    /// </summary>
    sealed class ProductInformationService
    {
        public static ProductInformationService Default { get; } = new ProductInformationService();

        /// <summary>
        /// The product's version: the version of its assembly.
        /// </summary>
        public Version Version => typeof(ProductInformationService).Assembly.GetName().Version;
    }
}
