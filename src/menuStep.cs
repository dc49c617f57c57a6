/// <summary>
/// Menu stages start, main and options; internal, unlike the public enums.
/// </summary>
enum menuStep {start, main, options}
