// Stand-in for the statistics server and its RSG.Statistics client: in process, its store a folder of scene XML
// files (in RSG.SceneXml's format) named by the server's address. Paths compare as on Windows, without case.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using RSG.Base.Configuration.Services;
using RSG.SceneXml;
using RSG.SceneXml.Material;
using RSG.Statistics.Common.Dto.SceneXml;

namespace RSG.Statistics.Client2
{
    /// <summary>
    /// Queries the scene XML statistics of the server.
    /// </summary>
    public class SceneXmlQueryClient
    {
        #region Fields
        /// <summary>
        /// Each primary texture type and the partner type that is exported with it.
        /// </summary>
        private static readonly IDictionary<TextureTypes, TextureTypes> _partners = new Dictionary<TextureTypes, TextureTypes>
        {
            { TextureTypes.Diffuse, TextureTypes.Alpha },
            { TextureTypes.Specular, TextureTypes.SpecularColour },
            { TextureTypes.Bump, TextureTypes.BumpSpecular }
        };

        private readonly IServer _server;
        #endregion Fields

        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="SceneXmlQueryClient"/> class.
        /// </summary>
        public SceneXmlQueryClient(IServer server)
        {
            this._server = server;
            this.State = CommunicationState.Opened;
        }
        #endregion Constructor(s)

        #region Properties
        /// <summary>
        /// Gets the state of the connection.
        /// </summary>
        public CommunicationState State { get; private set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Gets a usage for each of the textures and each stored scene whose materials use it.
        /// </summary>
        public Task<IList<TextureUsage>> GetTextureUsageAsync(IEnumerable<string> textures)
        {
            IList<TextureUsage> usages = new List<TextureUsage>();
            foreach (Scene scene in this.LoadStore())
            {
                IList<TextureDef> sceneTextures = Flatten(scene.Materials).SelectMany(item => item.Textures).ToList();
                foreach (string texture in textures.Where(item => sceneTextures.Any(def => SamePath(def.FilePath, item))))
                {
                    usages.Add(new TextureUsage(texture, scene.Filename));
                }
            }
            return Task.FromResult(usages);
        }

        /// <summary>
        /// Gets, for each of the textures, the pair it stands in within a material: a texture beside its partner
        /// gives the primary texture and its partner, a texture with no partner gives itself alone.
        /// </summary>
        public Task<IList<TexturePair>> GetTexturePairsAsync(IEnumerable<string> textures)
        {
            IList<TexturePair> pairs = new List<TexturePair>();
            foreach (MaterialDef material in this.LoadStore().SelectMany(item => Flatten(item.Materials)))
            {
                TextureDef[] defs = material.Textures;
                for (int i = 0; i < defs.Length; i++)
                {
                    TextureDef first = defs[i];
                    TextureDef second = (i + 1 < defs.Length && IsPair(first.Type, defs[i + 1].Type)) ? defs[++i] : null;
                    if (second != null && !_partners.ContainsKey(first.Type))
                    {
                        TextureDef primary = second;
                        second = first;
                        first = primary;
                    }

                    foreach (string texture in textures.Where(item => SamePath(first.FilePath, item) ||
                        (second != null && SamePath(second.FilePath, item))))
                    {
                        pairs.Add(new TexturePair(
                            Path.GetFullPath(first.FilePath), second == null ? null : Path.GetFullPath(second.FilePath)));
                    }
                }
            }
            return Task.FromResult(pairs);
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public void Close()
        {
            this.State = CommunicationState.Closed;
        }

        /// <summary>
        /// Aborts the connection.
        /// </summary>
        public void Abort()
        {
            this.State = CommunicationState.Closed;
        }

        /// <summary>
        /// Loads each scene XML file of the store.
        /// </summary>
        private IEnumerable<Scene> LoadStore()
        {
            return Directory.GetFiles(this._server.Address, "*.xml", SearchOption.AllDirectories)
                .Select(file => new Scene(null, null, Path.GetFullPath(file), LoadOptions.All, false));
        }

        /// <summary>
        /// Gets the materials and, recursively, their sub-materials.
        /// </summary>
        private static IEnumerable<MaterialDef> Flatten(IEnumerable<MaterialDef> materials)
        {
            return materials.SelectMany(item => new[] { item }.Concat(Flatten(item.SubMaterials)));
        }

        /// <summary>
        /// Determines whether two texture types, in either order, are a primary texture and its partner.
        /// </summary>
        private static bool IsPair(TextureTypes type1, TextureTypes type2)
        {
            TextureTypes partner;
            return (_partners.TryGetValue(type1, out partner) && partner == type2) ||
                (_partners.TryGetValue(type2, out partner) && partner == type1);
        }

        /// <summary>
        /// Determines whether a stored texture path names the texture, as on Windows.
        /// </summary>
        private static bool SamePath(string storedPath, string texture)
        {
            return String.Equals(Path.GetFullPath(storedPath), Path.GetFullPath(texture), StringComparison.OrdinalIgnoreCase);
        }
        #endregion Methods
    } // RSG.Statistics.Client2.SceneXmlQueryClient {Class}
} // RSG.Statistics.Client2 {Namespace}

namespace RSG.Statistics.Common.Dto.SceneXml
{
    /// <summary>
    /// A scene that uses a texture.
    /// </summary>
    public class TextureUsage
    {
        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="TextureUsage"/> class.
        /// </summary>
        public TextureUsage(string textureName, string sceneName)
        {
            this.TextureName = textureName;
            this.SceneName = sceneName;
        }
        #endregion Constructor(s)

        #region Properties
        /// <summary>
        /// Gets the texture's path.
        /// </summary>
        public string TextureName { get; private set; }

        /// <summary>
        /// Gets the path of the scene XML file.
        /// </summary>
        public string SceneName { get; private set; }
        #endregion Properties
    } // RSG.Statistics.Common.Dto.SceneXml.TextureUsage {Class}

    /// <summary>
    /// A texture and the partner texture that is exported with it, if any.
    /// </summary>
    public class TexturePair
    {
        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="TexturePair"/> class.
        /// </summary>
        public TexturePair(string texturePath, string alphaTexturePath)
        {
            this.TexturePath = texturePath;
            this.AlphaTexturePath = alphaTexturePath;
        }
        #endregion Constructor(s)

        #region Properties
        /// <summary>
        /// Gets the path of the primary texture.
        /// </summary>
        public string TexturePath { get; private set; }

        /// <summary>
        /// Gets the path of the partner texture, or null.
        /// </summary>
        public string AlphaTexturePath { get; private set; }
        #endregion Properties
    } // RSG.Statistics.Common.Dto.SceneXml.TexturePair {Class}
} // RSG.Statistics.Common.Dto.SceneXml {Namespace}
