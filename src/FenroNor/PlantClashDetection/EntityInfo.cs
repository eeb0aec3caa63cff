/*
 * Holds an object's id, entity kind, layer and insulation value, and builds a display name on
 * first read of Name, caching it for later reads.
 */
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;

namespace FenroNor.PlantClashDetection
{
    internal class EntityInfo
    {
        public EntityInfo(ObjectId objId, EntityType entType, string layer)
        {
            Id = objId;
            EntityType = entType;
            Layer = layer;
        }

        public ObjectId Id { get; private set; }
        public EntityType EntityType { get; private set; }
        public double Insulation { get; set; }
        public string Layer { get; set; }

        /// <summary>
        /// Cache for Name. An empty value counts as not yet built, so a name that builds to empty
        /// is rebuilt on every read.
        /// </summary>
        private string m_name;

        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(m_name))
                {
                    var sb = new StringBuilder();

                    // Piping kinds join class name and row id with ", ", for example "Pipe, 42".
                    // Block references and solids get a fixed word, and any other kind gives an
                    // empty name.
                    switch (EntityType)
                    {
                        case EntityType.Equipment:
                        case EntityType.Pipe:
                        case EntityType.PipeInlineAsset:
                        case EntityType.Structure:
                            string className = ProjectUtils.GetPipingObjectClassName(Id);

                            sb.Append(className);
                            sb.Append(", ");
                            sb.Append(ProjectUtils.GetPipingObjectRowId(Id));

                            string tag = ProjectUtils.GetPipingObjectTag(Id);

                            // The separator is added only with a non-empty tag, so an untagged
                            // object ends at its row id.
                            if (string.IsNullOrEmpty(tag) == false)
                            {
                                sb.Append(", ");
                                sb.Append(tag);
                            }
                            break;
                        case EntityType.BlockReference:
                            sb.Append("BlockReference");
                            break;
                        case EntityType.Solid:
                            sb.Append("Solid");
                            break;
                    }
                    m_name = sb.ToString();
                }
                return m_name;
            }
        }
    }
}
