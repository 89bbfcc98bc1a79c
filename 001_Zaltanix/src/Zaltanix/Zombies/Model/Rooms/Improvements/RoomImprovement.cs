using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    /**
	 * Model de uma melhoria na sala: o template junto com os dados salvos
	 */
    public class RoomImprovement : IModel
    {
        public RoomImprovementStaticModel Template { get; private set; }
        public RoomImprovementDynamicModel Data { get; private set; }

        public RoomImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data)
        {
            Template = template;
            Data = data;
        }

        public string Id
        {
            get { return Data.id; }
            set { Data.id = value; }
        }

        public string TemplateId { get { return Template.id; } }

        public int Level { get { return Data.level; } }
    }
}
