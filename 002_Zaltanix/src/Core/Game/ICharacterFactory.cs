namespace zaltanix.core.game
{
    /// <summary>
    /// Makes a character model from its template and its saved state.
    /// </summary>
    public interface ICharacterFactory<TCharacter, TStatic, TDynamic>
    {
        TCharacter Create(TStatic template, TDynamic data);
    }
}
