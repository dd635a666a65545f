// Stand-in for the PathologicalGames pooling library, whose namespace alone the game imports (stubs/PathologicalGames).
namespace PathologicalGames
{
    static class NamespaceMarker { }
}
