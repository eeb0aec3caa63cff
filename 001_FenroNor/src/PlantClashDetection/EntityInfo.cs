using Autodesk.AutoCAD.DatabaseServices;
using System.Text;

namespace FenroNor.PlantClashDetection
{

    internal class EntityInfo
    {
        /// <summary>
        /// Cached label; stays null until Name is first read.
        /// </summary>
        private string m_name;

        // To create a new entity info for an entity
        public EntityInfo(ObjectId objId, EntityType entType, string layer)
        {
            Id = objId;
            EntityType = entType;
            Layer = layer;
        }

        #region Properties
        public ObjectId Id { get; private set; }

        public EntityType EntityType { get; private set; }
        /// <summary>
        /// Settable after construction, unlike Id and EntityType.
        /// </summary>
        public double Insulation { get; set; }

        public string Layer { get; set; }

        public string Name
        {
            get
            {
                // The label is built on first read and cached; an empty result (e.g. for the
                // default case) is rebuilt on every read, so ProjectUtils lookups repeat for such
                // entities.
                if (string.IsNullOrEmpty(m_name))
                {
                    StringBuilder builder = new StringBuilder();
                    switch (EntityType)
                    {
                        case EntityType.Pipe:
                        case EntityType.PipeInlineAsset:
                        case EntityType.Equipment:
                        case EntityType.Structure:
                            // Label format is "class, rowId" with ", tag" added only when the tag
                            // is non-empty.
                            string className = ProjectUtils.GetPipingObjectClassName(Id);
                            builder.Append(className);
                            builder.Append(", ");
                            builder.Append(ProjectUtils.GetPipingObjectRowId(Id));
                            var tag = ProjectUtils.GetPipingObjectTag(Id);
                            if (!string.IsNullOrEmpty(tag))
                            {
                                builder.Append(", ");
                                builder.Append(tag);
                            }
                            break;

                        case EntityType.BlockReference:
                            builder.Append("BlockReference");
                            break;
                        case EntityType.Solid:
                            builder.Append("Solid");
                            break;
                        // Other entity types get an empty name.
                        default:
                            break;
                    }
                    m_name = builder.ToString();
                }
                return m_name;
            }
        }

        #endregion
    }
}
