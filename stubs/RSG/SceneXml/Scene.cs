// Stand-in for the maker's RSG.SceneXml: loads a scene XML file in a plain format of its own, materials with typed
// textures and nested sub-materials:
//   <scene>
//     <material>
//       <texture type="Diffuse" path="C:\art\wall.tif" />
//       <material> ... </material>
//     </material>
//   </scene>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using RSG.Pipeline.Content;
using RSG.SceneXml.Material;

namespace RSG.SceneXml
{
    /// <summary>
    /// What a scene loads.
    /// </summary>
    public enum LoadOptions
    {
        /// <summary>
        /// Everything.
        /// </summary>
        All
    }

    /// <summary>
    /// A scene loaded from its scene XML file.
    /// </summary>
    public class Scene
    {
        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="Scene"/> class, loading the file.
        /// </summary>
        /// <param name="tree">The content tree; not used by this stand-in.</param>
        /// <param name="treeHelper">The content tree helper; not used by this stand-in.</param>
        /// <param name="filename">The scene XML file.</param>
        /// <param name="options">What to load; this stand-in loads everything.</param>
        /// <param name="flag">A flag of the real loader; not used by this stand-in.</param>
        public Scene(IContentTree tree, ContentTreeHelper treeHelper, string filename, LoadOptions options, bool flag)
        {
            this.Filename = filename;
            this.Materials = XDocument.Load(filename).Root.Elements("material").Select(item => new MaterialDef(item)).ToList();
        }
        #endregion Constructor(s)

        #region Properties
        /// <summary>
        /// Gets the path of the scene XML file.
        /// </summary>
        public string Filename { get; private set; }

        /// <summary>
        /// Gets the scene's top-level materials.
        /// </summary>
        public IList<MaterialDef> Materials { get; private set; }
        #endregion Properties
    } // RSG.SceneXml.Scene {Class}
} // RSG.SceneXml {Namespace}

namespace RSG.SceneXml.Material
{
    /// <summary>
    /// The types of texture a material uses.
    /// </summary>
    public enum TextureTypes
    {
        Diffuse,
        Alpha,
        Specular,
        SpecularColour,
        Bump,
        BumpSpecular
    }

    /// <summary>
    /// A material of a scene, with its textures and sub-materials.
    /// </summary>
    public class MaterialDef
    {
        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="MaterialDef"/> class from its element.
        /// </summary>
        public MaterialDef(XElement element)
        {
            this.SubMaterials = element.Elements("material").Select(item => new MaterialDef(item)).ToList();
            this.Textures = element.Elements("texture").Select(item => new TextureDef(item)).ToArray();
        }
        #endregion Constructor(s)

        #region Properties
        /// <summary>
        /// Gets the sub-materials.
        /// </summary>
        public IList<MaterialDef> SubMaterials { get; private set; }

        /// <summary>
        /// Gets the textures, in file order.
        /// </summary>
        public TextureDef[] Textures { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the material has sub-materials.
        /// </summary>
        public bool HasSubMaterials
        {
            get { return this.SubMaterials.Any(); }
        }

        /// <summary>
        /// Gets a value indicating whether the material has textures.
        /// </summary>
        public bool HasTextures
        {
            get { return this.Textures.Any(); }
        }
        #endregion Properties
    } // RSG.SceneXml.Material.MaterialDef {Class}

    /// <summary>
    /// A typed texture of a material.
    /// </summary>
    public class TextureDef
    {
        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="TextureDef"/> class from its element.
        /// </summary>
        public TextureDef(XElement element)
        {
            this.Type = (TextureTypes)Enum.Parse(typeof(TextureTypes), (string)element.Attribute("type"));
            this.FilePath = (string)element.Attribute("path");
        }
        #endregion Constructor(s)

        #region Properties
        /// <summary>
        /// Gets the path of the texture file.
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Gets the type of the texture.
        /// </summary>
        public TextureTypes Type { get; private set; }
        #endregion Properties
    } // RSG.SceneXml.Material.TextureDef {Class}
} // RSG.SceneXml.Material {Namespace}
