/*
 * Clone builds a new Item with the same tool paths, architecture and main file.
 */
namespace Talrono.Eazfuscator.NET.Deployment.Sets
{
    static class ItemExtensions
    {
        public static Item Clone(this Item item) =>
            new Item(item.ToolPaths) { Architecture = item.Architecture, MainFilePath = item.MainFilePath };
    }
}
