// Stand-in for the namespace of Prime31's REST kit: src/JsonFieldName.cs only names it in a using.
namespace P31RestKit { public static class NamespaceHolder { } }
