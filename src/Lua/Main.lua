-- The game's Lua entry. Global holds the functions that the C# side calls.
Global = {}

-- The fish of each fishing ground.
local fishOfGround = {
    [0] = { "Carp", "Catfish", "Bass" },
    [1] = { "Salmon", "Trout" },
    [2] = { "Tuna", "Marlin", "Swordfish" },
}

function Global.GetFishListInfoForDropDownHelper(groundType)
    return table.concat(fishOfGround[groundType] or {}, "|")
end
