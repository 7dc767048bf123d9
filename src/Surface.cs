// Kind of ground a SurfaceType marks for footsteps; the same kinds as MaterialType.MaterialTypeEnum.
public enum Surface {Plaster, Metall, Folliage, Rock, Wood, Brick, Concrete, Dirt, Glass, Water}
