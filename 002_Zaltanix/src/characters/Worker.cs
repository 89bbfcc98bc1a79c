/*
 * Pairs a character id with a production boost factor, both set at construction.
 */
namespace zaltanix.characters{
public class Worker {
    public string character_id;
    public double production_boost_factor;
    
    public Worker(string id, double production_boost) {
        character_id = id;
        production_boost_factor = production_boost;
    }
}
}
