/*
 * Checks that each binding path in a XAML view names a public property of the types bound to that
 * view. PublicProperties reads property names from the metadata of the assembly containing Study
 * through PEReader. BindingPaths pulls the first path word out of each binding attribute, and the
 * theory compares the two sets for each view.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BackupTool.Model;
using Xunit;

namespace BackupTool.Tests
{
    /// <summary>
    /// The views' bindings against the public properties of the types they bind to. Those types
    /// don't load under Mono, so their property names come from BackupTool.exe's metadata.
    /// </summary>
    public class ViewBindingTests
    {
        /// <summary>
        /// Scans every type definition, keeps those whose namespace-qualified name was requested,
        /// and merges their public-getter property names into one set. A path therefore passes if
        /// any of the listed types has it.
        /// </summary>
        static HashSet<string> PublicProperties(params string[] typeNames)
        {
            var names = new HashSet<string>();
            using (var stream = File.OpenRead(typeof(Study).Assembly.Location))
            using (var pe = new PEReader(stream))
            {
                var reader = pe.GetMetadataReader();
                foreach (var type in reader.TypeDefinitions.Select(reader.GetTypeDefinition))
                {
                    var fullName = reader.GetString(type.Namespace) + "." + reader.GetString(type.Name);
                    if (!typeNames.Contains(fullName))
                        continue;
                    foreach (var property in type.GetProperties().Select(reader.GetPropertyDefinition))
                    {
                        var getter = reader.GetMethodDefinition(property.GetAccessors().Getter);
                        // MemberAccessMask isolates the access bits, so only an exactly Public
                        // getter counts. Internal, protected and private getters are left out.
                        if ((getter.Attributes & MethodAttributes.MemberAccessMask) == MethodAttributes.Public)
                            names.Add(reader.GetString(property.Name));
                    }
                }
            }
            return names;
        }

        static List<string> BindingPaths(string view)
        {
            var xaml = XDocument.Load(InstallFilesTests.RepositoryPath(@"src\View\" + view));
            // Every attribute of every element is tested, and the match must start at the
            // beginning of the value. Both {Binding Path=Name} and {Binding Name, Mode=TwoWay}
            // yield Name, {Binding A.B} yields only A, and a bare {Binding} yields nothing.
            return xaml.Descendants().SelectMany(e => e.Attributes())
                .Select(a => Regex.Match(a.Value, @"^\{Binding\s+(?:Path=)?(\w+)"))
                .Where(m => m.Success).Select(m => m.Groups[1].Value).ToList();
        }

        [Theory]
        [InlineData("BackupItemView.xaml", "BackupTool.ViewModel.BackupDomainExtenderViewModel", "BackupTool.Model.Study")]
        [InlineData("DatePicker.xaml", "BackupTool.ViewModel.DatePickerViewModel")]
        public void EveryBindingPathNamesAPublicPropertyOfTheBoundTypes(string view, params string[] typeNames)
        {
            var properties = PublicProperties(typeNames);
            var paths = BindingPaths(view);

            // Without this check, Assert.All would pass with no assertions if the regex found no
            // bindings.
            Assert.NotEmpty(paths);
            Assert.All(paths, path => Assert.Contains(path, properties));
        }
    }
}
