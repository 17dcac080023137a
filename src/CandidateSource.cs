/// <summary>
/// Where an SDK candidate was found. Platform locations set none and keep <see cref="None"/>.
/// </summary>
enum CandidateSource
{
    None,
    Environment,
    Process,
    Host,
    Path,
}
