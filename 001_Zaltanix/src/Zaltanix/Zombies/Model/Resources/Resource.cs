/*
 * Resource model whose Id is taken from the given static template's id when it is constructed.
 */
using Zaltanix.Frameworks.MVC;
using zaltanix.resources;

namespace Zaltanix.Zombies.Model.Resources
{
    public class Resource : IModel
    {

        public Resource(ResourceStaticModel template)
        {
            Id = template.id;
        }

        public string Id { get; set; }
    }
}
