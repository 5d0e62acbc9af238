// Stand-in for the outside utility libraries CSUtilities (CSUtilities.Converter)
// and GenericToolBox (GenericToolBox.Files). No registry serves them, and the
// files that name them in a using line use none of their types, so the
// namespaces are declared here empty.

namespace CSUtilities.Converter
{
}

namespace GenericToolBox.Files
{
}
